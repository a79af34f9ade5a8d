/*
 * Reports whether AssemblyPath combined with AssemblyName names an existing file. InvertResult
 * turns the condition into "file is absent".
 */
using NorviVia.UpdateManager.V2.Base.Conditions;
using System;
using System.IO;
using System.Runtime.Serialization;

namespace NorviVia.UpdateManager.V2.Base.Conditions
{
  [Serializable]
  [DataContract(Name = "FileExistsCondition")]
  public class FileExistsCondition : IUpdateTaskCondition
  {
    [DataMember]
    public bool InvertResult { get; set; }

    [DataMember]
    public string AssemblyName { get; set; }

    [DataMember]
    public string AssemblyPath { get; set; }

    public bool Check()
    {
      var fileExists = false;

      if (File.Exists(Path.Combine(this.AssemblyPath, this.AssemblyName)))
      {
        fileExists = true;
      }

      // The inversion is applied after the existence test, so a missing file with InvertResult set
      // yields true.
      if (this.InvertResult)
      {
        fileExists = !fileExists;
      }

      return fileExists;
    }
  }
}
