/*
 * Downloads a zip archive during Prepare and extracts it. Extraction yields a list of
 * FileUpdateTask entries, one per file. Execute, Rollback and GetTasks all work on that in-memory
 * list. The list is not serialized, so an instance that has not been prepared in the current
 * process has nothing to do. Execute runs each file task and folds their statuses into one result,
 * with a privileged restart taking precedence over a plain restart. A hot-run failure defers files
 * to a privileged restart, and a cold-run failure aborts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using NorviVia.UpdateManager.V2.Base.Service;
using NorviVia.UpdateManager.V2.Base.Sources;
using NorviVia.UpdateManager.V2.Exceptions;
using NorviVia.UpdateManager.V2.Infrastructure;

namespace NorviVia.UpdateManager.V2.Base.Tasks
{
  [Serializable]
  [DataContract]
  public class ZipFileUpdateTask : UpdateTaskBase
  {
    /// <summary>
    /// Null until Prepare runs. The field is neither NonSerialized-free nor a DataMember, so
    /// deserialized copies start with it null.
    /// </summary>
    [NonSerialized]
    private List<FileUpdateTask> _filesToUpdate;

    #region Serialization Helper Properties

    [DataMember]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string LocalPath { get; set; }

    [DataMember]
    // ReSharper disable once UnusedAutoPropertyAccessor.Global
    public string DownloadUrl { get; set; }

    /// <summary>
    /// Copied onto each file task right before it executes. It is cleared after a hot-run failure,
    /// so later files in the same run get false.
    /// </summary>
    [DataMember]
    public bool CanHotSwap { get; set; }

    #endregion

    public override void Prepare(IUpdateSource source)
    {
      // Normalising null to empty keeps the Contains call below from throwing.
      if (string.IsNullOrEmpty(this.LocalPath))
      {
        this.LocalPath = string.Empty;
      }

      // The placeholder is expanded to the machine-wide application data folder before extraction
      // targets are built.
      if (this.LocalPath.Contains("{CommonApplicationData}"))
      {
        this.LocalPath = this.LocalPath.Replace("{CommonApplicationData}", Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
      }

      // Ersetzen der Versionsplatzhalter in DownloadUrls
      string downloadUrl = this.DownloadUrl;
      // Only DownloadUrl gets version substitution. Each Prepare asks the source for its update
      // info to get the version string.
      if (downloadUrl.Contains("{version}"))
      {
        downloadUrl = downloadUrl.Replace("{version}", source.GetUpdates().Version);
      }

      // The GUID gives each Prepare its own archive <TempFolder>\<guid>.zip. The extraction folder
      // is that same path without ".zip".
      var zipFile = $"{Path.Combine(UpdateLogic.Instance.UpdateConfig.TempFolder, Guid.NewGuid().ToString())}.zip";

      // Extrahieren der Zip-Datei
      var extractLocation = $"{Path.Combine(UpdateLogic.Instance.UpdateConfig.TempFolder, Path.GetFileNameWithoutExtension(zipFile))}";

      // The placeholder-expanded URL is the one logged and downloaded. The task's DownloadUrl
      // property keeps the raw template.
      UpdateLogic.Instance.Logger.Info("ZipFileUpdateTask: Download von Url {0} nach {1}", downloadUrl, zipFile);

      // Download bereitstellen
      if (!source.GetData(downloadUrl, string.Empty, OnProgress, ref zipFile))
      {
        // A failed download stops preparation by throwing, and _filesToUpdate stays as it was.
        throw new UpdateException("ZipFileUpdateTask: Datei konnte nicht heruntergeladen werden.");
      }

      // Zip entpacken
      var zipHelper = new ZipFileHelper(zipFile);
      // The list returned here becomes the shared state for Execute, Rollback and GetTasks.
      this._filesToUpdate = zipHelper.ExtractToDirectory(extractLocation, this.LocalPath, OnProgress); // Dateien extrahieren

      // zipFile may have been changed by GetData through ref, so this logs the path the source
      // actually used.
      UpdateLogic.Instance.Logger.Info("ZipFileUpdateTask: Erfolgreich vorbereitet. Zip-Datei: {0}", zipFile);
    }

    public override TaskExecutionStatus Execute(bool coldRun)
    {
      // Copy new files
      if (this._filesToUpdate == null || this._filesToUpdate.Count == 0)
      {
        UpdateLogic.Instance.Logger.Info("ZipFileUpdateTask: Keine Dateien zum Aktualisieren vorhanden.");
        // An empty or never-prepared list counts as success without copying anything.
        return TaskExecutionStatus.Successful;
      }

      UpdateLogic.Instance.Logger.Info("ZipFileUpdateTask: {0} Dateien", this._filesToUpdate.Count);

      // A cold run only redoes this task if an earlier hot run marked it as needing a restart.
      // Otherwise the files are already in place.
      if (coldRun
          && this.ExecutionStatus != TaskExecutionStatus.RequiresAppRestart
          && this.ExecutionStatus != TaskExecutionStatus.RequiresPrivilegedAppRestart)
      {
        return TaskExecutionStatus.Successful;
      }

      var requiresAppRestart = false;
      var requiresPrivilegedAppRestart = false;
      // Starting one second in the past makes the first file report progress immediately.
      DateTime lastProgessReport = DateTime.Now.Subtract(TimeSpan.FromSeconds(1));
      // Only the last file's status survives in this variable. A restart flag from any file
      // overrides it at the end.
      var fileUpdateResult = TaskExecutionStatus.Failed;

      foreach (var fileUpdate in this._filesToUpdate)
      {
        fileUpdate.CanHotSwap = this.CanHotSwap;
        try
        {
          // The chained assignment records the status on the file task and keeps it for the final
          // result.
          fileUpdateResult = fileUpdate.ExecutionStatus = fileUpdate.Execute(coldRun);

          // Progress is throttled to at most one report per second regardless of file count.
          if (DateTime.Now.Subtract(lastProgessReport).TotalSeconds >= 1)
          {
            this.ReportProgress(fileUpdate);
            lastProgessReport = DateTime.Now;
          }
        }
        catch (Exception ex)
        {
          // Versuche die Datei per Cold-Update einzuspielen.
          if (coldRun)
          {
            // In a cold run there is no later chance, so the first failing file aborts the
            // remaining ones with an exception.
            fileUpdate.ExecutionStatus = TaskExecutionStatus.Failed;
            throw new UpdateException("ZipFileUpdateTask: Could not replace the file", ex);
          }

          // In a hot run the file is deferred to a privileged restart instead of failing the task.
          fileUpdate.ExecutionStatus = TaskExecutionStatus.RequiresPrivilegedAppRestart;
          this.CanHotSwap = false;
        }

        if (fileUpdate.ExecutionStatus == TaskExecutionStatus.RequiresAppRestart)
        {
          requiresAppRestart = true;
        }

        if (fileUpdate.ExecutionStatus == TaskExecutionStatus.RequiresPrivilegedAppRestart)
        {
          requiresPrivilegedAppRestart = true;
        }
      }

      // Privileged restart wins over plain restart. With file results Successful,
      // RequiresAppRestart and Successful, the task returns RequiresAppRestart.
      if (requiresPrivilegedAppRestart)
      {
        return TaskExecutionStatus.RequiresPrivilegedAppRestart;
      }

      if (requiresAppRestart)
      {
        return TaskExecutionStatus.RequiresAppRestart;
      }

      return fileUpdateResult;
    }

    public override bool Rollback()
    {
      if (this._filesToUpdate == null)
      {
        // Nothing was prepared, so there is nothing to undo.
        return true;
      }

      var state = true;

      // Every file is rolled back even after one fails. The result is false if any single rollback
      // failed.
      foreach (var file in this._filesToUpdate)
      {
        if (!file.Rollback())
        {
          state = false;
        }
      }

      return state;
    }

    private void ReportProgress(FileUpdateTask currentTask)
    {
      // The position is the zero-based index of the file just executed, found by a linear search.
      // For the 3rd of 10 files the report is "2 / 10" at 20%, and StillWorking stays true because
      // an index never equals Count.
      var filePosition = this._filesToUpdate.IndexOf(currentTask);
      var fileCount = this._filesToUpdate.Count;

      this.OnProgress(
        new DownloadProgressInfo
        {
          DownloadedInBytes = filePosition,
          FileSizeInBytes = fileCount,
          Percentage = (int)(((float)filePosition / fileCount) * 100),
          Message = $"Aktualisiere... ({filePosition} / {fileCount} fertig gestellt)",
          StillWorking = filePosition != fileCount
        });
    }

    public override IEnumerable<IUpdateTask> GetTasks()
    {
      // The iterator runs lazily, so the Descriptions below are only set when a caller enumerates.
      if (this._filesToUpdate == null)
      {
        yield break;
      }

      foreach (var fileUpdate in this._filesToUpdate)
      {
        // Each child task is labelled with the file name of its LocalPath.
        fileUpdate.Description = Path.GetFileName(fileUpdate.LocalPath);
        yield return fileUpdate;
      }
    }
  }
}
