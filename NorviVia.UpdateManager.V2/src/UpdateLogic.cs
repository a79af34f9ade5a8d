/*
 * Drives one update run on a background thread and exposes its progress as bindable properties. It
 * asks the update service for updates, downloads the feed, filters and prepares the tasks, runs
 * them once with the application still open and, if any need a restart, waits for the application
 * to exit and runs them again. Failures roll back the run's task list; an abort stops at the next
 * check and rolls back only when asked. The constructor sets the static Instance from which tasks
 * and sources read folders and the logger, so it must run before any task.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using NorviVia.UpdateManager.V2.Base.Sources;
using NorviVia.UpdateManager.V2.Base.Tasks;
using NorviVia.UpdateManager.V2.Exceptions;
using NorviVia.UpdateManager.V2.Infrastructure;
using NorviVia.UpdateManager.V2.Model;
using NorviVia.UpdateManager.V2.OnlineService;
using NorviVia.UpdateManager.V2.ViewModel;

namespace NorviVia.UpdateManager.V2
{
  /// <summary>
  /// Die Update-Engine und der DataContext des Update-Fensters.
  /// </summary>
  public class UpdateLogic : INotifyPropertyChanged
  {
    private UpdateStates _updateState = UpdateStates.Initialization;
    private bool _updateCanBeClosed;
    private string _information;
    private List<IUpdateTask> _tasks = new List<IUpdateTask>();
    private Thread _runThread;
    /// <summary>
    /// Set from the UI thread and read by the run thread, hence volatile.
    /// </summary>
    private volatile bool _abortRequested;
    /// <summary>
    /// Written before the abort flag is raised, so the run thread sees this choice once it sees the
    /// abort.
    /// </summary>
    private bool _rollbackOnAbort;

    public UpdateLogic(UpdateConfig updateConfig)
    {
      // Missing temp and backup folders default to subfolders of the system temp path; both are
      // created here so tasks can write into them without checking.
      if (string.IsNullOrEmpty(updateConfig.TempFolder))
      {
        updateConfig.TempFolder = Path.Combine(Path.GetTempPath(), "NorviVia.UpdateManager", "Temp");
      }

      if (string.IsNullOrEmpty(updateConfig.BackupFolder))
      {
        updateConfig.BackupFolder = Path.Combine(Path.GetTempPath(), "NorviVia.UpdateManager", "Backup");
      }

      Directory.CreateDirectory(updateConfig.TempFolder);
      Directory.CreateDirectory(updateConfig.BackupFolder);

      this.UpdateConfig = updateConfig;
      this.Logger = new FileLogger(updateConfig.TempFolder);
      // Replaces any earlier instance; tasks always use the one created last.
      Instance = this;
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public static UpdateLogic Instance { get; private set; }

    public UpdateConfig UpdateConfig { get; private set; }

    public ILogger Logger { get; private set; }

    public UpdateStates UpdateState
    {
      get { return this._updateState; }
      private set { this._updateState = value; this.OnPropertyChanged(nameof(this.UpdateState)); }
    }

    public bool UpdateCanBeClosed
    {
      get { return this._updateCanBeClosed; }
      private set { this._updateCanBeClosed = value; this.OnPropertyChanged(nameof(this.UpdateCanBeClosed)); }
    }

    public string Information
    {
      get { return this._information; }
      private set { this._information = value; this.OnPropertyChanged(nameof(this.Information)); }
    }

    /// <summary>
    /// Prüft ohne UpdateService, ob im ResourceFolder (ein Ordner auf diesem Rechner oder eine Freigabe) Updates liegen.
    /// </summary>
    public static bool CheckForLocalUpates()
    {
      var resourceFolder = UpdateProcessHelper.GetUpdateConfigFromUpdateXml().ResourceFolder;
      // Web addresses are not checked, so only a folder or a share can report local updates.
      if (string.IsNullOrEmpty(resourceFolder)
          || resourceFolder.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
          || resourceFolder.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
      {
        return false;
      }

      // At least one file anywhere below the folder counts as an update.
      return Directory.Exists(resourceFolder) && Directory.EnumerateFiles(resourceFolder, "*", SearchOption.AllDirectories).Any();
    }

    /// <summary>
    /// Startet den Update-Lauf in einem eigenen Thread. Er hält den Prozess am Leben, bis der Lauf (auch ein Rollback nach Abort) beendet ist.
    /// </summary>
    public void StartUpdate()
    {
      this._runThread = new Thread(this.RunUpdate) { Name = "UpdateLogic" };
      this._runThread.Start();
    }

    /// <summary>
    /// Beendet den Lauf vor seinem nächsten Schritt; mit rollback werden bereits ausgeführte Tasks zurückgenommen.
    /// </summary>
    public void Abort(bool rollback)
    {
      this._rollbackOnAbort = rollback;
      this._abortRequested = true;
      // If the run thread has not started or has already ended, no check will see the flag, so the
      // state is closed right away.
      if (this._runThread == null || !this._runThread.IsAlive)
      {
        this.UpdateState = UpdateStates.UpdateManagerClosed;
      }
    }

    private void RunUpdate()
    {
      try
      {
        this.UpdateState = UpdateStates.CheckForUpdates;
        if (this.UpdateConfig.NotValid())
        {
          throw new NoPropperConfigurationFoundException("Die Konfiguration des Updates ist ungültig.");
        }

        var service = UpdateServiceCreator.CreateWebServiceInstance(this.UpdateConfig);
        var updateCount = service.IsUpdateAvailable(this.UpdateConfig.UpdateCredentials, this.UpdateConfig.ApplicationVersion, this.UpdateConfig.InformationalVersion);
        // With no update the state stays at CheckForUpdates and the window can simply be closed.
        if (updateCount <= 0)
        {
          this.Information = "Es sind keine Aktualisierungen verfügbar.";
          this.UpdateCanBeClosed = true;
          return;
        }

        this.UpdateState = UpdateStates.UpdatesAvailable;
        // Listeners of ShowUpdateManager learn that updates exist, the point at which a window
        // hidden for an automatic update can be shown.
        this.OnPropertyChanged("ShowUpdateManager");
        this.ThrowIfAborted();

        this.UpdateState = UpdateStates.DownloadUpdatesFeed;
        var updateInfo = service.GetUpdateInfo(this.UpdateConfig.UpdateCredentials, this.UpdateConfig.ApplicationVersion, this.UpdateConfig.InformationalVersion);
        var source = new UpdateSource(updateInfo, this.UpdateConfig.ResourceFolder);
        // Tasks whose conditions fail are dropped before preparing, so they are never downloaded,
        // executed or rolled back; a feed without tasks gives an empty list.
        this._tasks = (updateInfo.Tasks ?? new List<IUpdateTask>()).Where(task => task.CheckCondition()).ToList();
        foreach (var task in this._tasks)
        {
          this.ThrowIfAborted();
          // Every progress report of a task becomes the window's Information text.
          task.ProgressDelegate += progress => this.Information = progress.Message;
          task.Prepare(source);
        }

        this.UpdateState = UpdateStates.DownloadedUpdatesFeed;
        this.ThrowIfAborted();

        // First pass with the application running: tasks that can act now do so, others report
        // RequiresAppRestart. No abort check runs inside this loop.
        foreach (var task in this._tasks)
        {
          task.ExecutionStatus = task.Execute(false);
        }

        if (this._tasks.Any(task => task.ExecutionStatus == TaskExecutionStatus.RequiresAppRestart
                                    || task.ExecutionStatus == TaskExecutionStatus.RequiresPrivilegedAppRestart))
        {
          this.UpdateState = UpdateStates.WaitForProgramExit;
          // Polls once a second by process name, repeating the request to close the application
          // and checking for an abort each time.
          while (Process.GetProcessesByName(this.UpdateConfig.UpdateProcessName).Any())
          {
            this.Information = $"Bitte beenden Sie die Anwendung {this.UpdateConfig.GetApplicationName()}, damit die Aktualisierung fortgesetzt werden kann.";
            this.ThrowIfAborted();
            Thread.Sleep(1000);
          }

          this.ThrowIfAborted();
          this.UpdateState = UpdateStates.ExitProgram;
          foreach (var task in this._tasks)
          {
            // Second pass: tasks already Successful return at once, so only the deferred ones act
            // now; the first Failed status stops the run and triggers the rollback below.
            task.ExecutionStatus = task.Execute(true);
            if (task.ExecutionStatus == TaskExecutionStatus.Failed)
            {
              throw new UpdateException($"Die Aktualisierung '{task.Description}' ist fehlgeschlagen.");
            }
          }
        }

        this.Information = "Die Aktualisierung wurde erfolgreich abgeschlossen.";
        this.UpdateState = UpdateStates.Finished;
        this.UpdateCanBeClosed = true;
      }
      catch (OperationCanceledException)
      {
        // An abort rolls back only when Abort was called with rollback true; otherwise tasks
        // already executed stay applied.
        if (this._rollbackOnAbort)
        {
          this.RollbackTasks();
        }

        this.UpdateState = UpdateStates.UpdateManagerClosed;
      }
      catch (Exception ex)
      {
        this.Logger.Error(ex, this.UpdateState);
        // Any other failure, including a failed Prepare, rolls back the tasks and leaves the
        // window closable with the error message.
        this.RollbackTasks();
        this.Information = $"Die Aktualisierung ist fehlgeschlagen: {ex.Message}";
        this.UpdateState = UpdateStates.Error;
        this.UpdateCanBeClosed = true;
      }
    }

    /// <summary>
    /// Turns an abort request into OperationCanceledException, which RunUpdate catches apart from
    /// real failures.
    /// </summary>
    private void ThrowIfAborted()
    {
      if (this._abortRequested)
      {
        throw new OperationCanceledException();
      }
    }

    private void RollbackTasks()
    {
      // Rolls back in list order; a throwing rollback is logged so the remaining tasks still get
      // theirs, and tasks that never acted have nothing recorded to undo.
      foreach (var task in this._tasks)
      {
        try
        {
          task.Rollback();
        }
        catch (Exception ex)
        {
          this.Logger.Error(ex, this.UpdateState, "Rollback fehlgeschlagen");
        }
      }
    }

    private void OnPropertyChanged(string propertyName)
    {
      this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
