using System;
using System.Linq;
using System.Windows;

using NorviVia.UpdateManager.V2.Infrastructure;
using NorviVia.UpdateManager.V2.UI.View;

namespace NorviVia.UpdateManager.V2.UI
{
	/// <summary>
	/// The updater's start: arguments are the process name to wait for, then /automaticupdate or nothing.
	/// </summary>
	public class App : Application
	{
		[STAThread]
		public static void Main(string[] args)
		{
			var updateConfig = UpdateProcessHelper.GetUpdateConfigFromUpdateXml();
			if (args.Length > 0)
			{
				updateConfig.UpdateProcessName = args[0];
			}

			var app = new App { ShutdownMode = ShutdownMode.OnMainWindowClose };
			var logic = new UpdateLogic(updateConfig);
			var window = new Update { DataContext = logic };
			app.MainWindow = window;

			// An automatic update stays hidden until the logic asks for the window.
			if (!args.Contains(StartParameter.AUTOMATIC_UPDATE))
			{
				window.Show();
			}

			logic.StartUpdate();
			app.Run();
		}
	}
}
