using System.Collections.Generic;
using System.Runtime.Serialization;
using NorviVia.UpdateManager.V2.Base.Tasks;

namespace NorviVia.UpdateManager.V2.Base.Service
{
  /// <summary>
  /// Die Tasks reisen innerhalb dieses Objekts, daher stehen ihre Typen hier als KnownType.
  /// </summary>
  [DataContract]
  [KnownType(typeof(ZipFileUpdateTask))]
  [KnownType(typeof(FileUpdateTask))]
  [KnownType(typeof(FileDeleteTask))]
  [KnownType(typeof(DirectoryDeleteTask))]
  [KnownType(typeof(RegistryTask))]
  public class UpdateInfo
  {
    [DataMember]
    public string Version { get; set; }

    [DataMember]
    public List<IUpdateTask> Tasks { get; set; }
  }
}
