/*
 * Common ground for every update task: it keeps the serialized description, status and conditions,
 * builds paths in the update and backup folders taken from UpdateLogic.Instance, and forwards
 * progress to subscribers. Subclasses must implement Execute and Rollback, while Prepare and
 * GetTasks do nothing by default.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using NorviVia.UpdateManager.V2.Base.Conditions;
using NorviVia.UpdateManager.V2.Base.Sources;

namespace NorviVia.UpdateManager.V2.Base.Tasks
{
  [Serializable]
  [DataContract]
  [KnownType(typeof(AssemblyVersionCondition))]
  [KnownType(typeof(FileContainsCondition))]
  [KnownType(typeof(FileExistsCondition))]
  [KnownType(typeof(FileVersionCondition))]
  public abstract class UpdateTaskBase : IUpdateTask
  {
    [DataMember]
    public string Description { get; set; }

    [DataMember]
    public TaskExecutionStatus ExecutionStatus { get; set; }

    [field: NonSerialized]
    public event ReportProgressDelegate ProgressDelegate;

    /// <summary>
    /// Deserialized through the interface, so the concrete condition types are listed as KnownType
    /// on the class.
    /// </summary>
    [DataMember]
    public List<IUpdateTaskCondition> Conditions { get; set; }

    public virtual void Prepare(IUpdateSource source)
    {
    }

    public abstract TaskExecutionStatus Execute(bool coldRun);

    public abstract bool Rollback();

    public virtual IEnumerable<IUpdateTask> GetTasks()
    {
      return Enumerable.Empty<IUpdateTask>();
    }

    public bool CheckCondition()
    {
      // A null or empty condition list means the task always runs.
      return this.Conditions == null || this.Conditions.All(condition => condition.Check());
    }

    /// <summary>
    /// Ein relativer Pfad gilt ab dem Ordner der Anwendung.
    /// </summary>
    protected static string GetFullPath(string localPath)
    {
      // Path.Combine returns a rooted localPath unchanged; a relative one such as bin\x.dll under
      // C:\App becomes C:\App\bin\x.dll.
      return Path.Combine(UpdateLogic.Instance.UpdateConfig.GetUpdateFolder(), localPath);
    }

    protected static string GetBackupPath(string path)
    {
      // The GUID prefix keeps backups of equally named files apart, such as two config.xml files
      // from different folders.
      return Path.Combine(UpdateLogic.Instance.UpdateConfig.BackupFolder, $"{Guid.NewGuid()}_{Path.GetFileName(path)}");
    }

    protected void OnProgress(UpdateProgressInfo progressInfo)
    {
      this.ProgressDelegate?.Invoke(progressInfo);
    }
  }
}
