/*
 * Sets up the update window: it enables tray minimizing, hides the close button and details panel,
 * hooks the data-context and closing handlers, and builds the list of update steps.
 */
using System.Windows;
using System.ComponentModel;
using System.Windows.Threading;
using System.Collections.ObjectModel;

using NorviVia.UpdateManager.V2.UI.Helpers;
using NorviVia.UpdateManager.V2.UI.ViewModel;
using NorviVia.UpdateManager.V2.Base;
using NorviVia.UpdateManager.V2.ViewModel;

namespace NorviVia.UpdateManager.V2.UI.View
{
	public partial class Update : Window
	{
        public ObservableCollection<ViewableProcess> ViewableUpdateProcessList { get; set; }

		public Update()
		{
            this.InitializeComponent();
            MinimizeToTray.Enable(this);

            // Init values after content has been loaded
            CloseButton.Visibility = Visibility.Collapsed;
            UpdateDetails.Visibility = Visibility.Collapsed;
                            
            // The data-context handler subscribes to the view model's changes, so it must be
            // hooked before a view model is assigned or that first assignment goes unnoticed.
            this.DataContextChanged += new DependencyPropertyChangedEventHandler(Update_DataContextChanged);
            this.Closing += new CancelEventHandler(Update_Closing);

            InitViewableProcessList();
		}

        //////////////////////////////////
        // Event handling
        ////////////////////////////////


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closing raises Update_Closing, which may cancel it.
            this.Close();
        }
    }
}
