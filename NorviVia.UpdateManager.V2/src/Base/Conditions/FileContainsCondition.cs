/*
 * Checks a file's whole text in one of two ways. It tests for a substring, or it compares the text
 * as a version with a configured version. Most inputs that cannot be checked count as met: an
 * empty Contains, a missing or empty file, or text on either side that does not parse as a
 * version.
 */
using NorviVia.UpdateManager.V2.Base.Conditions;
using System;
using System.IO;
using System.Runtime.Serialization;

namespace NorviVia.UpdateManager.V2.Base.Conditions
{
  [Serializable]
  [DataContract(Name = "FileContainsCondition")]
  public class FileContainsCondition : IUpdateTaskCondition
  {
    [DataMember]
    public string Contains { get; set; }

    [DataMember]
    public string FileName { get; set; }

    [DataMember]
    public string FilePath { get; set; }

    [DataMember]
    public string ComparisonType { get; set; }

    public bool Check()
    {
      if (string.IsNullOrEmpty(this.Contains))
      {
        return true;
      }

      var file = Path.Combine(this.FilePath, this.FileName);
      if (string.IsNullOrEmpty(file) || !File.Exists(file))
      {
        return true;
      }

      var contentByFile = File.ReadAllText(file);
      if (string.IsNullOrEmpty(contentByFile))
      {
        return true;
      }

      // Any ComparisonType containing "version" selects version mode. There the entire file
      // content, not a line of it, must parse as a version.
      if (this.ComparisonType != null && this.ComparisonType.Contains("version"))
      {
        if (!Version.TryParse(this.Contains, out Version customVersion))
        {
          return true;
        }

        if (!Version.TryParse(contentByFile, out Version fileVersion))
        {
          return true;
        }

        // With Contains "2.0" and file text "2.1", "version above" is true. Unlisted strings
        // containing "version" act as "version below".
        switch (this.ComparisonType)
        {
          case "version above":
            return customVersion < fileVersion;
          case "version is":
            return customVersion == fileVersion;
          case "version below":
          default:
            return customVersion > fileVersion;
        }
      }
      else
      {
        // string.Contains is ordinal and case-sensitive, so "Beta" does not match "beta".
        return contentByFile.Contains(this.Contains);
      }
    }
  }
}
