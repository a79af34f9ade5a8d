/*
 * Swaps a window for a tray icon while it is minimized: minimizing hides the window and shows the
 * icon, clicking the icon restores the window, and closing the window disposes the icon.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

namespace NorviVia.UpdateManager.V2.UI.Helpers
{
	/// <summary>
	/// A minimized window hides; a tray icon brings it back.
	/// </summary>
	public static class MinimizeToTray
	{
		public static void Enable(Window window)
		{
			var notifyIcon = new NotifyIcon { Icon = SystemIcons.Application };
			notifyIcon.Click += (sender, e) =>
			{
				window.Show();
				window.WindowState = WindowState.Normal;
			};
			window.StateChanged += (sender, e) =>
			{
				var minimized = window.WindowState == WindowState.Minimized;
				if (minimized)
				{
					window.Hide();
				}
				notifyIcon.Visible = minimized;
			};
			window.Closed += (sender, e) => notifyIcon.Dispose();
		}
	}
}
