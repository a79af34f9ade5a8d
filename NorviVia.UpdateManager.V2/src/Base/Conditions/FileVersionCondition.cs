/*
 * Compares a configured version with a file's version resource. A missing file or one with no
 * FileVersion counts as met. ComparisonType picks the direction, and the file's version is on the
 * left: "above" means the file is newer.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace NorviVia.UpdateManager.V2.Base.Conditions
{
  [Serializable]
  [DataContract(Name = "FileVersionCondition")]
  public class FileVersionCondition : IUpdateTaskCondition
  {
    [DataMember]
    public string Version { get; set; }

    [DataMember]
    public string FileName { get; set; }

    [DataMember]
    public string FilePath { get; set; }

    [DataMember]
    public string ComparisonType { get; set; }

    public bool Check()
    {
      string file = Path.Combine(this.FilePath, this.FileName);
      if (string.IsNullOrEmpty(file) || !File.Exists(file))
      {
        return true;
      }

      var versionInfo = FileVersionInfo.GetVersionInfo(file);
      if (versionInfo.FileVersion == null)
      {
        return true;
      }

      var fileVersion = new Version(Regex.Match(versionInfo.FileVersion.Replace(", ", "."), @"\d+(\.\d+){1,3}").Value);
      // A null Version compares as 0.0. For example, "above" is then true for any file version
      // greater than 0.0.
      var customVersion = this.Version != null ? new Version(this.Version) : new Version();

      switch (this.ComparisonType)
      {
        case "above":
          return customVersion < fileVersion;
        case "is":
          return customVersion == fileVersion;
        case "below":
        default:
          return customVersion > fileVersion;
      }
    }
  }
}
