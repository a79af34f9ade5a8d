/*
 * Turns the update engine's current state into three display flags for one step. The owner
 * supplies three predicates and calls SetStates whenever the state changes, and each flag raises
 * PropertyChanged for the bound view.
 */
using System;
using System.ComponentModel;

using NorviVia.UpdateManager.V2.ViewModel;

namespace NorviVia.UpdateManager.V2.UI.ViewModel
{
	/// <summary>
	/// One step of the update as the window shows it.
	/// </summary>
	public class ViewableProcess : INotifyPropertyChanged
	{
		private bool _inProgress;
		private bool _finished;
		private bool _failed;

		public event PropertyChangedEventHandler PropertyChanged;

		public string Info { get; set; }

		public Func<UpdateStates, bool> ProgressState { get; set; }

		public Func<UpdateStates, bool> FinishedState { get; set; }

		public Func<UpdateStates, bool> ErrorState { get; set; }

		public bool InProgress
		{
			get { return _inProgress; }
			private set { _inProgress = value; OnPropertyChanged("InProgress"); }
		}

		public bool Finished
		{
			get { return _finished; }
			private set { _finished = value; OnPropertyChanged("Finished"); }
		}

		public bool Failed
		{
			get { return _failed; }
			private set { _failed = value; OnPropertyChanged("Failed"); }
		}

		/// <summary>
		/// All three predicates must be set before the first call; each flag is recomputed and
		/// notified on every call, even when its value stays the same.
		/// </summary>
		public void SetStates(UpdateStates state)
		{
			InProgress = ProgressState(state);
			Finished = FinishedState(state);
			Failed = ErrorState(state);
		}

		private void OnPropertyChanged(string propertyName)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
