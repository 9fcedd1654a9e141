/*
 * Hosts the HUB window that a Revit external command opens with a start option and its command
 * data, and shows one of several pages inside its frame. The constructor registers a theme before
 * the XAML is built, and closing the window removes all custom themes again. On load, the start
 * option picks the first page. The side buttons later navigate the same frame, and the BIM library
 * and support buttons first test the internet connection and fall back to the no-connection view.
 * The window is its own data context, so XAML binds to Translation and the other public members.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models;
using Obrobex.Model.Config.Models.Translations;
using Obrobex.Model.Revit.Global;
using Obrobex.Model.Revit.Global.ViewModels.HUB;
using Obrobex.Model.Revit.HUB.ViewData;
using Obrobex.Revit.Addin.UI.Common;
using Zaltafen.Common;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IXVITOR.Common;
using Zaltafen.Common.Localization;
using UtilitiesModel = Obrobex.Model.UtilitiesModel;

namespace Obrobex.Revit.Addin.HUB
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so the path is read once for the type. The folder below is derived from it.
        /// </summary>
        private static string ExecutingAssemblyPath = Assembly.GetExecutingAssembly().Location;
        public static string ExecutingAssemblyFolder = Path.GetDirectoryName(ExecutingAssemblyPath);


        /// <summary>
        /// Udefined, and any value not listed in Window_Loaded, reaches the default branch, which
        /// leaves the frame without a page.
        /// </summary>
        public enum ObrobexHubStart
        {
            Udefined,
            BIM,
            BOM,
            History,
            Support,
            NoInternetConnection
        }

        private HubMainTranslation _translation;
        /// <summary>
        /// Holds Udefined (the first member) when the parameterless constructor is used, so no page
        /// is loaded at startup.
        /// </summary>
        private ObrobexHubStart _startOptions; // Default value



        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the event to a local first, so a handler removed between the null check and the
        /// call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public HubMainTranslation Translation
        {
            get => _translation;
            // Raises the notification on every assignment, even of the same object, so bound
            // controls re-read the translation.
            set
            {
                _translation = value;
                OnPropertyChanged("Translation");
            }
        }

        /// <summary>
        /// Gets or sets the selected Family.
        /// </summary>
        /// <value>
        /// The selected row.
        /// </value>
        public Obrobex.Model.Revit.HUB.Models.Family SelectedItem { get; set; }
        public System.Data.DataRowView SelectedRow { get; set; }
        public string SelectedFamilyType { get; set; }


        private void Application_Startup(object sender, StartupEventArgs e)
        {

        }

        public ExternalCommandData commandData;
        /// <summary>
        /// These result members start with no family, no XML and Result.Cancelled.
        /// </summary>
        public Autodesk.Revit.DB.Family RevitFamily = null;
        public string RevitOutputXml = null;
        public Result RevitResult = Result.Cancelled;

        internal ObservableCollection<HUBBIMLibraryData> hubBomData;
        internal ObservableCollection<Model.Revit.HUB.Models.Family> hubBIMLibraryData;
		internal List<Model.Revit.HUB.Models.CategoryFVM> hubBIMLibraryDataVM;
		internal ObservableCollection<HUBHistoryData> hubHistoryData;
        internal MailMessageZaltafen hubMailData;

        public string AddInFolder { get; private set; }



        public MainWindow()
        {
            // Runs before InitializeComponent so theme resources exist when the XAML is loaded. It
            // is paired with the removal in MainWindow_Closing.
            UtilitiesModel.RegisterTheme();
            InitializeComponent();
            this.Closing += MainWindow_Closing;
            Translation = new HubMainTranslation();
            // Translation is assigned before the data context is set, so the first binding pass
            // already finds a value.
            this.DataContext = this;
        }

        /// <summary>
        /// Chains to the parameterless constructor so theming, components and the Closing handler
        /// are set up first. The start option is stored here and only read later, in Window_Loaded.
        /// </summary>
        public MainWindow(ObrobexHubStart startOptions, ExternalCommandData commandData) : this()
        {
            _startOptions = startOptions;
            this.commandData = commandData;
        }

        private void MainWindow_Closing(object sender, CancelEventArgs e)
        {
            UtilitiesModel.RemoveAllCustomThemes();
        }

        private void HUBTitleBorder_Move(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void HUBCloseButton_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

         

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // These start branches navigate without the connection check that the BIM library and
            // support buttons perform.
            switch (_startOptions)
            {
                case ObrobexHubStart.BIM:
                    HUBPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.Revit.Addin.HUB;component/HUBBIMLibrary1.xaml", UriKind.Absolute));
                    break;
                case ObrobexHubStart.BOM:
                    HUBPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.Revit.Addin.HUB;component/HUBBOM.xaml", UriKind.Absolute));
					break;
                case ObrobexHubStart.History:
                    HUBPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.Revit.Addin.HUB;component/HUBHistory.xaml", UriKind.Absolute));
					break;
                case ObrobexHubStart.Support:
                    HUBPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.Revit.Addin.HUB;component/HUBSupport.xaml", UriKind.Absolute));
                    break;
                case ObrobexHubStart.NoInternetConnection:
                    // Navigates to a view object rather than a pack URI, which creates a new
                    // instance each time.
                    HUBPageFrame.Navigate(new NoInternetConnectionView());
					break;
				default:
					break;
			}
        }

        public void ShowNoInternetConnectionPage()
        {
            HUBPageFrame.Navigate(new NoInternetConnectionView());
        }
        private void HUBBIMLibrary_Click(object sender, RoutedEventArgs e)
        {
            // The connection is checked on every click, so the page shown follows the current
            // state instead of the state at startup.
            if (UtilitiesIXVITOR.CheckForInternetConnection())
            {
                HUBPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.Revit.Addin.HUB;component/HUBBIMLibrary1.xaml", UriKind.Absolute));
            }
            else
            {
                ShowNoInternetConnectionPage();
            }
        }

        /// <summary>
        /// BOM and history pages open without any connection check.
        /// </summary>
        private void HUBBOM_Click(object sender, RoutedEventArgs e)
        {
            HUBPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.Revit.Addin.HUB;component/HUBBOM.xaml", UriKind.Absolute));
        }

        private void HUBHistory_Click(object sender, RoutedEventArgs e)
        {
            HUBPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.Revit.Addin.HUB;component/HUBHistory.xaml", UriKind.Absolute));
        }

        private void HUBSupport_Click(object sender, RoutedEventArgs e)
        {
			if (UtilitiesIXVITOR.CheckForInternetConnection())
			{
				HUBPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.Revit.Addin.HUB;component/HUBSupport.xaml", UriKind.Absolute));
			}
			else
			{
				ShowNoInternetConnectionPage();
			}
		}
    }
}
