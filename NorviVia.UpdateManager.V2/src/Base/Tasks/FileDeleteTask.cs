/*
 * Deletes one file after copying it to a uniquely named backup. Rollback copies the backup over
 * the original path, and does nothing if this instance never deleted anything.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

namespace NorviVia.UpdateManager.V2.Base.Tasks
{
  [Serializable]
  [DataContract]
  public class FileDeleteTask : UpdateTaskBase
  {
    [NonSerialized]
    private string _backupFile;

    [DataMember]
    public string LocalPath { get; set; }

    public override TaskExecutionStatus Execute(bool coldRun)
    {
      var file = GetFullPath(this.LocalPath);
      // A finished task or an already absent file is reported as success without touching the
      // disk.
      if (this.ExecutionStatus == TaskExecutionStatus.Successful || !File.Exists(file))
      {
        return TaskExecutionStatus.Successful;
      }

      this._backupFile = GetBackupPath(file);
      File.Copy(file, this._backupFile, true);
      File.Delete(file);

      UpdateLogic.Instance.Logger.Info("FileDeleteTask: {0} gelöscht", file);
      return TaskExecutionStatus.Successful;
    }

    public override bool Rollback()
    {
      if (this._backupFile != null)
      {
        File.Copy(this._backupFile, GetFullPath(this.LocalPath), true);
        this._backupFile = null;
      }

      return true;
    }
  }
}
