/*
 * Holds _isClosing, which the closing handler sets so that queued property-change callbacks return
 * without touching the UI.
 */
using System.Windows;
using System.Windows.Threading;

using NorviVia.UpdateManager.V2.UI.Helpers;
using NorviVia.UpdateManager.V2.UI.ViewModel;
using NorviVia.UpdateManager.V2.Base;
using NorviVia.UpdateManager.V2.ViewModel;

namespace NorviVia.UpdateManager.V2.UI.View
{
	public partial class Update
	{
		#region Private Fields 
        private bool _isClosing = false;
		#endregion
}
}
