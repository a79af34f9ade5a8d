/*
 * WCF service contract through which clients ask whether an update exists and fetch its
 * UpdateInfo. The ServiceKnownType list names the concrete types the data contract serializer may
 * meet where a parameter or return value is declared more generally. A task type not in this list
 * cannot cross the service boundary in place of IUpdateTask or UpdateTaskBase.
 */
using System;
using System.ServiceModel;
using NorviVia.UpdateManager.V2.Base.Tasks;

namespace NorviVia.UpdateManager.V2.Base.Service
{
  [ServiceKnownType(typeof(Uri))]
  [ServiceKnownType(typeof(Version))]
  [ServiceKnownType(typeof(UpdateInfo))]
  [ServiceKnownType(typeof(IUpdateTask))]
  [ServiceKnownType(typeof(UpdateTaskBase))]
  [ServiceKnownType(typeof(ZipFileUpdateTask))]
  [ServiceKnownType(typeof(FileUpdateTask))]
  [ServiceKnownType(typeof(FileDeleteTask))]
  [ServiceKnownType(typeof(DirectoryDeleteTask))]
  [ServiceKnownType(typeof(RegistryTask))]
  [ServiceContract(Namespace = "http://schemas.vendor.example/UpdateManager")]
  public interface IUpdateService
  {
    [OperationContract]
    int IsUpdateAvailable(string credentials, Version clientVersionInfo, string clientVersion = null);

    [OperationContract]
    UpdateInfo GetUpdateInfo(string credentials, Version clientVersionInfo = null, string clientVersion = null);
  }
}
