/*
 * States of the update workflow, from initialization through feed download, preparation,
 * installation, cold update, error and closing. Values are implicit, counting from 0 in
 * declaration order.
 */
namespace NorviVia.UpdateManager.V2.ViewModel
{
  public enum UpdateStates
  {
    Initialization,
    NoUpdatesAvailable,
    UpdatesAvailable,
    UpdateNotPossible,
    ApplicationIsRunning,
    UpdateInProgress,
    UpdateSuccessfull,
    UpdatesPrepared,
    UpdatesAreBeeingPrepared,
    UpdateManagerRestarted,
    ColdUpdateInProgress,
    CheckForUpdates,
    DownloadUpdatesFeed,
    DownloadedUpdatesFeed,
    WaitForProgramExit,
    ExitProgram,
    Finished,
    Error,
    UpdateManagerClosed
  }
}
