/*
 * Replaces one file in the application folder with a new copy: Prepare downloads it to the temp
 * folder, Execute copies it into place after backing up any existing file, and Rollback puts the
 * old state back. The backup path and the replaced flag exist only in memory, so only the instance
 * that ran Execute can undo it.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using NorviVia.UpdateManager.V2.Base.Sources;
using NorviVia.UpdateManager.V2.Exceptions;

namespace NorviVia.UpdateManager.V2.Base.Tasks
{
  [Serializable]
  [DataContract]
  public class FileUpdateTask : UpdateTaskBase
  {
    [NonSerialized]
    private string _backupFile;

    [NonSerialized]
    private bool _fileReplaced;

    [DataMember]
    public string LocalPath { get; set; }

    [DataMember]
    public string DownloadUrl { get; set; }

    [DataMember]
    public bool CanHotSwap { get; set; }

    /// <summary>
    /// Die neue Datei: von ZipFileHelper entpackt oder in Prepare über die Quelle geholt.
    /// </summary>
    public string NewFilePath { get; set; }

    public override void Prepare(IUpdateSource source)
    {
      // A fresh GUID as the file name keeps two downloads of the same file name apart.
      var newFile = Path.Combine(UpdateLogic.Instance.UpdateConfig.TempFolder, Guid.NewGuid().ToString());
      if (!source.GetData(this.DownloadUrl, string.Empty, OnProgress, ref newFile))
      {
        // The thrown UpdateException ends the run in UpdateLogic, which then rolls back its tasks.
        throw new UpdateException("FileUpdateTask: Datei konnte nicht heruntergeladen werden.");
      }

      this.NewFilePath = newFile;
    }

    public override TaskExecutionStatus Execute(bool coldRun)
    {
      if (this.ExecutionStatus == TaskExecutionStatus.Successful)
      {
        return TaskExecutionStatus.Successful;
      }

      // In the first pass (coldRun false) a file that cannot be swapped while the application runs
      // is left untouched and reported as needing a restart; it is copied in the second pass,
      // after the application has exited.
      if (!coldRun && !this.CanHotSwap)
      {
        return TaskExecutionStatus.RequiresAppRestart;
      }

      var destination = GetFullPath(this.LocalPath);
      if (File.Exists(destination))
      {
        this._backupFile = GetBackupPath(destination);
        File.Copy(destination, this._backupFile, true);
      }

      Directory.CreateDirectory(Path.GetDirectoryName(destination));
      File.Copy(this.NewFilePath, destination, true);
      this._fileReplaced = true;

      UpdateLogic.Instance.Logger.Info("FileUpdateTask: {0} ersetzt", destination);
      return TaskExecutionStatus.Successful;
    }

    public override bool Rollback()
    {
      if (!this._fileReplaced)
      {
        return true;
      }

      var destination = GetFullPath(this.LocalPath);
      // With no backup the destination did not exist before, so the new file is deleted.
      if (this._backupFile != null)
      {
        File.Copy(this._backupFile, destination, true);
      }
      else
      {
        File.Delete(destination);
      }

      this._fileReplaced = false;
      UpdateLogic.Instance.Logger.Info("FileUpdateTask: {0} wiederhergestellt", destination);
      return true;
    }
  }
}
