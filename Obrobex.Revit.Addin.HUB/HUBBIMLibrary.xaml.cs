/*
 * Shows the BIM library as a single-level grid in a Revit add-in page and lets the user pick one
 * family from it. The constructor opens a splash screen, and Page_Loaded closes it once the data
 * is bound. Library data is fetched from BIMLibraryService only while the hosting MainWindow has
 * none cached, and later loads reuse the cached copy. Button_Click writes the chosen family to the
 * window's SelectedItem, and a service check then decides whether the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Reflection;

using Obrobex.Model.Config.Models.Translations;
using Obrobex.Revit.Addin.UI.Common;
using Obrobex.Revit.Addin.UI.Helpers;
using Obrobex.Revit.Addin.UI.Services;

using Obrobex.Model.Revit;
using Obrobex.Model.Revit.HUB.Models;
using DevExpress.Xpf.Grid;
using DevExpress.Mvvm.UI.Interactivity;
using Obrobex.Model.Revit.HUB.Services;

namespace Obrobex.Revit.Addin.HUB
{
    public partial class HUBBIMLibrary : Page, INotifyPropertyChanged
    {
        private HubBimLibraryTranslation _translation;

        /// <summary>
        /// Hosting window, resolved in Page_Loaded; Button_Click relies on it having been set by
        /// then.
        /// </summary>
        MainWindow mw;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        /// <summary>
        /// The setter raises PropertyChanged so XAML bindings on Translation refresh when the
        /// object is replaced.
        /// </summary>
        public HubBimLibraryTranslation Translation
        {
            get { return _translation; }
            set
            {
                _translation = value;
                OnPropertyChanged("Translation");
            }
        }
       
        public HUBBIMLibrary()
        {
            // The splash stays up until Page_Loaded closes it after the grid is bound.
            DevExpress.Xpf.Core.DXSplashScreen.Show<SplashScreenView1>(WindowStartupLocation.CenterScreen);

            InitializeComponent();
            Translation = new HubBimLibraryTranslation();
            DataContext = this;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            mw = Window.GetWindow(this) as MainWindow;

            if (mw.hubBIMLibraryData == null)
            {
                string errorMessage;
                var result = BIMLibraryService.GetLibraryData(mw.commandData, out errorMessage);
                // A non-empty message is shown only after the splash is closed, so the dialog is
                // not covered; whatever the service returned is still cached below.
                if(!String.IsNullOrEmpty(errorMessage))
                {
                    DevExpress.Xpf.Core.DXSplashScreen.Close();
                    Autodesk.Revit.UI.TaskDialog.Show(Translation.NotificationTitle, errorMessage);
                }
                mw.hubBIMLibraryData = result;
            }

            grid.ItemsSource = mw.hubBIMLibraryData;
            // Exceptions from Close are ignored, so binding finishes even when the splash was
            // already closed on the error path.
            try
            {
                DevExpress.Xpf.Core.DXSplashScreen.Close();
            }
            catch
            { }
        }

        protected virtual void OnNoInternetConnection(EventArgs e)
        {
            EventHandler handler = NoInternetConnection;
            if (handler != null)
            {
                handler(this, e);
            }
        }
        public event EventHandler NoInternetConnection;

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Only a single selected row proceeds; zero or several rows show the selection error
            // instead.
            if (grid.SelectedItems.Count == 1)
            {
                mw.SelectedItem = grid.SelectedItems[0] as Family;
                // The window closes only when the service reports the family as not in the
                // document; otherwise the page stays open with SelectedItem already set.
                if (!BIMLibraryService.FamilyIsInDocument(mw.commandData, mw.SelectedItem))
                {
                    mw.Close();
                }
            }
            else
                Autodesk.Revit.UI.TaskDialog.Show(Translation.NotificationTitle, Translation.ErrorItemSelection);
        }

        private void TableView_ShownColumnChooser(object sender, RoutedEventArgs e)
        {
            var tableView = sender as TableView;
            if (tableView == null)
                return;
            // Reads the view's non-public ActualColumnChooser by reflection; anything other than a
            // DefaultColumnChooser leaves the layout untouched.
            var columnChooser = tableView.GetType().GetProperty("ActualColumnChooser", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tableView) as DefaultColumnChooser;
            if (columnChooser == null)
                return;
            // Floats the chooser at a fixed offset and caps it at 350 by 750 so it cannot grow
            // past that size.
            columnChooser.Container.FloatLocation = new System.Windows.Point(800, -150);
            columnChooser.Container.FloatSize = new System.Windows.Size(350, 750);
            columnChooser.Container.MaxWidth = 350;
            columnChooser.Container.MaxHeight = 750;
        }
    }

   
}
