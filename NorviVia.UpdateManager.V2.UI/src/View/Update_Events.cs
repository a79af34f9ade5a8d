/*
 * Drives the update window from the view model's state. When the data context changes, the
 * PropertyChanged subscription moves to the new UpdateLogic. Its notifications are queued onto the
 * dispatcher to show the close button, hide panels and update the four step entries. Closing
 * detaches the view model and sets _isClosing, so callbacks still queued do nothing. While the
 * state is ExitProgram, closing is refused.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Threading;
using System.Collections.ObjectModel;

using NorviVia.UpdateManager.V2.UI.Helpers;
using NorviVia.UpdateManager.V2.UI.ViewModel;
using NorviVia.UpdateManager.V2.Base;
using NorviVia.UpdateManager.V2.ViewModel;

namespace NorviVia.UpdateManager.V2.UI.View
{
	public partial class Update
	{
        /// <summary>
        /// Setting DataContext to null raises Update_DataContextChanged, which unsubscribes
        /// vm_PropertyChanged from the old view model.
        /// </summary>
        private void Update_Closing(object sender, CancelEventArgs e)
        {
            var vm = DataContext as UpdateLogic;
            // With no view model or a terminal state, the window only detaches and closes, without
            // aborting.
            if (vm == null || vm.UpdateState == UpdateStates.UpdateManagerClosed || vm.UpdateState == UpdateStates.Error || vm.UpdateState == UpdateStates.Finished)
            {
                DataContext = null;
                _isClosing = true;
                return;
            }
            else if (vm.UpdateState == UpdateStates.ExitProgram)
            {
                // While the state is ExitProgram the window cannot be closed.
                e.Cancel = true;
                return;
            }
            // For any other state the flag is set and the view model detached before Abort(true),
            // so notifications raised during the abort are ignored.
            _isClosing = true;
            DataContext = null;
            vm.Abort(true);
        }
        
		/// <summary>
		/// Each entry maps states to in-progress, finished and error predicates, and the list order
		/// is the order of the steps in UpdateProcessList.
		/// </summary>
		private void InitViewableProcessList()
		{
			ViewableUpdateProcessList = new ObservableCollection<ViewableProcess>();
			ViewableUpdateProcessList.Add(new ViewableProcess()
				{
					Info = "Aktualisierungen werden gesucht",
					ProgressState = s => s == UpdateStates.CheckForUpdates,
					FinishedState = s => s == UpdateStates.UpdatesAvailable,
					ErrorState = s => s == UpdateStates.Error
				});
			ViewableUpdateProcessList.Add(new ViewableProcess()
				{
					Info = "Aktualisierungen vorbereiten",
					ProgressState = s => s == UpdateStates.DownloadUpdatesFeed,
					FinishedState = s => s == UpdateStates.DownloadedUpdatesFeed,
					ErrorState = s => s == UpdateStates.Error
				});
			// DownloadedUpdatesFeed counts as progress here and as finished for the previous
			// entry, so that one state marks step two done and step three running at once.
			ViewableUpdateProcessList.Add(new ViewableProcess()
				{
					Info = "Bitte Anwendung beenden!",
					ProgressState = s => s == UpdateStates.WaitForProgramExit || s == UpdateStates.DownloadedUpdatesFeed,
					FinishedState = s => s == UpdateStates.ExitProgram,
					ErrorState = s => s == UpdateStates.Error
				});
			ViewableUpdateProcessList.Add(new ViewableProcess()
				{
					Info = "Aktualisierung der Anwendung",
					ProgressState = s => s == UpdateStates.ExitProgram,
					FinishedState = s => s == UpdateStates.Finished,
					ErrorState = s => s == UpdateStates.Error
				});
			UpdateProcessList.ItemsSource = ViewableUpdateProcessList;
		}
		
		private void Update_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Unsubscribing the old view model keeps a replaced one from still driving this
			// window.
			if (e.OldValue is UpdateLogic)
			{
				(e.OldValue as UpdateLogic).PropertyChanged -= new PropertyChangedEventHandler(vm_PropertyChanged);
			}

			var vm = e.NewValue as UpdateLogic;
			if (vm == null)
				return;

			vm.PropertyChanged += new PropertyChangedEventHandler(vm_PropertyChanged);
			ApplicationName.Text = vm.UpdateConfig.GetApplicationName();
		}
		
        #region Setting UI State depending on UpdateStates

        private void vm_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var vm = sender as UpdateLogic;
            if (vm == null) return;

            // UI work is queued on the window's dispatcher and runs later, so _isClosing is
            // checked inside the callback rather than here.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                //make sure no commands will be called after closure, because we gave the last final signal from the application side
                if (_isClosing) return;

                if (e.PropertyName == "UpdateCanBeClosed")
                {
                    CloseButton.Visibility = Visibility.Visible;
                    OverallProcess.Visibility = Visibility.Collapsed;
                    Mouse.OverrideCursor = Cursors.Arrow;

                    // If closing becomes possible while still checking for updates, the step list
                    // is hidden.
                    if (vm.UpdateState == UpdateStates.CheckForUpdates)
                    {
                        UpdateContent.Visibility = Visibility.Collapsed;
                    }
                }

                if (e.PropertyName == "UpdateState")
                {
                    foreach (var item in ViewableUpdateProcessList)
                    {
                        // Every entry receives the new state and evaluates its own predicates in
                        // SetStates.
                        item.SetStates(vm.UpdateState);
                    }

                    if (vm.UpdateState == UpdateStates.Error)
                    {
                        UpdateContent.Visibility = Visibility.Collapsed;
                    }
                }

                if (e.PropertyName == "Information")
                {
                    UpdateDetails.Visibility = string.IsNullOrEmpty(vm.Information) ? Visibility.Collapsed : Visibility.Visible;
                }

                // A ShowUpdateManager notification restores a minimized window before showing it.
                if (e.PropertyName == "ShowUpdateManager")
                {
                    if (WindowState == System.Windows.WindowState.Minimized)
                        WindowState = System.Windows.WindowState.Normal;
                    Show();
                }

                // Checked on every notification, so a hidden window reappears once it may be
                // closed.
                if (vm.UpdateCanBeClosed && !this.IsVisible)
                {
                    Show();
                }
            }));
        }

        #endregion
	}
}
