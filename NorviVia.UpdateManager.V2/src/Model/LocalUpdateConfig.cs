/*
 * Data contract named Update that holds only the file name of an update configuration.
 */
namespace NorviVia.UpdateManager.V2.Model
{
    using System.Runtime.Serialization;

    [DataContract(Name = "Update", Namespace = "UpdateManager.Local")]
    public class LocalUpdateConfig
    {
        [DataMember]
        public string UpdateConfigFilename { get; set; }
    }
}
