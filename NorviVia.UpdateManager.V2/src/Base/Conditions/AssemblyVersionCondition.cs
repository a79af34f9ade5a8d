/*
 * Decides an update-task condition by comparing a configured version string with the version in an
 * assembly file's metadata. A missing file counts as met and an unparsable configured version
 * counts as not met. Otherwise ComparisonType picks the direction of the comparison.
 */
using NorviVia.UpdateManager.V2.Base.Conditions;
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;

namespace NorviVia.UpdateManager.V2.Base.Conditions
{
  [Serializable]
  [DataContract(Name = "AssemblyVersionCondition")]
  public class AssemblyVersionCondition : IUpdateTaskCondition
  {
    [DataMember]
    public string Version { get; set; }

    [DataMember]
    public string AssemblyName { get; set; }

    [DataMember]
    public string AssemblyPath { get; set; }

    [DataMember]
    public string ComparisonType { get; set; }

    public bool Check()
    {
      var file = Path.Combine(this.AssemblyPath, this.AssemblyName);
      // An empty AssemblyPath and AssemblyName combine to an empty string, and that case lands
      // here too.
      if (string.IsNullOrEmpty(file) || !File.Exists(file))
      {
        return true;
      }

      var assemblyName = System.Reflection.AssemblyName.GetAssemblyName(file);
      var assemblyVersion = assemblyName.Version;

      if (!System.Version.TryParse(this.Version, out System.Version customVersion))
      {
        return false;
      }

      switch (this.ComparisonType)
      {
        case "above":
          return customVersion < assemblyVersion;
        case "is":
          return customVersion == assemblyVersion;
        case "below":
        default:
          return customVersion > assemblyVersion;
      }
    }
  }
}
