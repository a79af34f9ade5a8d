/*
 * Removes a directory tree during the update while keeping a full copy in the backup folder, so
 * Rollback can copy it back. The backup location lives only in this instance and is not
 * serialized.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace NorviVia.UpdateManager.V2.Base.Tasks
{
  [Serializable]
  [DataContract]
  public class DirectoryDeleteTask : UpdateTaskBase
  {
    [NonSerialized]
    private string _backupDirectory;

    [DataMember]
    public string LocalPath { get; set; }

    public override TaskExecutionStatus Execute(bool coldRun)
    {
      var directory = GetFullPath(this.LocalPath);
      // A task that already succeeded, or a directory that is already gone, counts as success, so
      // running the task again does nothing.
      if (this.ExecutionStatus == TaskExecutionStatus.Successful || !Directory.Exists(directory))
      {
        return TaskExecutionStatus.Successful;
      }

      this._backupDirectory = GetBackupPath(directory);
      // The copy is made before the delete, so a failing copy leaves the directory in place.
      CopyDirectory(directory, this._backupDirectory);
      Directory.Delete(directory, true);

      UpdateLogic.Instance.Logger.Info("DirectoryDeleteTask: {0} gelöscht", directory);
      return TaskExecutionStatus.Successful;
    }

    public override bool Rollback()
    {
      if (this._backupDirectory != null)
      {
        CopyDirectory(this._backupDirectory, GetFullPath(this.LocalPath));
        this._backupDirectory = null;
      }

      return true;
    }

    /// <summary>
    /// Recursive copy that overwrites existing target files and leaves other files in the target
    /// alone.
    /// </summary>
    private static void CopyDirectory(string source, string target)
    {
      Directory.CreateDirectory(target);
      foreach (var file in Directory.GetFiles(source))
      {
        File.Copy(file, Path.Combine(target, Path.GetFileName(file)), true);
      }

      foreach (var directory in Directory.GetDirectories(source))
      {
        CopyDirectory(directory, Path.Combine(target, Path.GetFileName(directory)));
      }
    }
  }
}
