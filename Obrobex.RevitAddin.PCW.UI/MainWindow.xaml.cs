/*
 * Runs a four-step wizard window inside Revit (introduction, project location, weather info, HVAC
 * systems) whose pages are shown in the PCWPageFrame, and remembers the current step in
 * _currentButton and _currentTextBlock. Each step's click handler navigates the frame, records the
 * step and calls SetActiveTab to restyle the navigation and relabel the main button. The main
 * button moves to the next step, or closes the window on the HVAC step or after a confirmed
 * location save. On closing, MSselect holds a command string for the code that opened the window.
 * A custom theme is registered on construction and removed on closing.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DevExpress.Map;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Map;
using DevExpress.Xpf.Navigation;
using DevExpress.Xpf.Themes;
using IXVITOR.Common;
using Obrobex.Model;
using Obrobex.Model.Config.Models.Translations;
using Obrobex.Model.Interfaces;
using Obrobex.Revit.Addin.UI.Common;
using System;
using System.ComponentModel;
using System.Device.Location;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Obrobex.RevitAddin.PCW.UI
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;        
        /// <summary>
        /// Raises PropertyChanged for the given property. Translation is the only property that
        /// calls it, so changes to the other properties and fields never notify bindings.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        private PcwMainTranslation _translation;
        /// <summary>
        /// The setter raises PropertyChanged, so localized texts bound in XAML refresh whenever a
        /// new translation object is assigned.
        /// </summary>
        public PcwMainTranslation Translation { get => _translation; set { _translation = value; OnPropertyChanged(nameof(Translation)); } }
        public System.Windows.Point CurrentMousePosition { get; private set; }

        private Button _currentButton;

        /// <summary>
        /// Serves as both input and output. Before loading, "PickObject" or "GoLocation" picks the
        /// first page. After closing, it holds "RunVerso", "RunSaveLocation" or "Undefined".
        /// </summary>
        public string MSselect { get; set; }
        public string ExecutingAssemblyPath;

        public PCWViewModel VersoData;
        private TextBlock _currentTextBlock;
        public Parameter VersoLaunch;
        public FamilyInstance UpdateElement;
        public double Latitude;
        public double Longitude;
        public GeoPoint Location;
        public GeoPoint LocationNew;
        public string LocationNewDisplayName;
        public bool LocationNeedSave;
        /// <summary>
        /// Builds a new GeoCoordinate from Location on every read, or returns null while Location
        /// is unset.
        /// </summary>
        public GeoCoordinate LocationCoord
        {
            get
            {
                if (Location == null)
                    return null;

                return new GeoCoordinate(Location.Latitude, Location.Longitude);
            }
        }

        public GeoCoordinate LocationNewCoord
        {
            get
            {
                if (LocationNew == null)
                    return null;

                return new GeoCoordinate(LocationNew.Latitude, LocationNew.Longitude);
            }
        }

        public IKvHubProjectLocation kvHubProjectLocation;
        private ProjectLocation _activeProjectLocation;

        /// <summary>
        /// The theme is registered before InitializeComponent and removed again in
        /// MainWindow_Closing. DataContext is this window, so XAML bindings resolve against its own
        /// properties such as Translation.
        /// </summary>
        public MainWindow()
        {
            UtilitiesModel.RegisterTheme();

            InitializeComponent();

            Closing += MainWindow_Closing;
            Translation = new PcwMainTranslation();
            DataContext = this;
        }
        /// <summary>
        /// Chains to the parameterless constructor, so theme, translation and DataContext are set
        /// up before the view model and project location are stored.
        /// </summary>
        public MainWindow(PCWViewModel data, ProjectLocation pl) : this()
        {
            VersoData = data;
            _activeProjectLocation = pl;
        }

        private void MainWindow_Closing(object sender, global::System.ComponentModel.CancelEventArgs e)
        {
            UtilitiesModel.RemoveAllCustomThemes();
        }

        /// <summary>
        /// SetTab takes the step being left and opens the next one. "PickObject" therefore lands on
        /// the HVAC page, and "GoLocation" lands on the Location page. Any other value opens the
        /// introduction, or the HVAC page when VersoLaunch has been set.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            switch (MSselect)
            {
                case "PickObject":
                    SetTab("PCWWeatherInfo");
                    break;
                case "GoLocation":
                    SetTab("PCWIntroduction");
                    break;
                default:
                    if (VersoLaunch == null)
                    {
                        PCWPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.RevitAddin.PCW.UI;component/PCWIntroduction.xaml", UriKind.Absolute));
                        _currentButton = PCWIntroduction;
                        _currentTextBlock = PCWIntroductionText;
                        SetActiveTab();
                    }
                    else
                    {
                        PCWPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.RevitAddin.PCW.UI;component/PCWHVACSystems.xaml", UriKind.Absolute));
                        _currentButton = PCWHVACSystems;
                        _currentTextBlock = PCWHVACSystyemsText;
                        SetActiveTab();
                    }
                    break;
            }
        }

        /// <summary>
        /// Does nothing while no step is recorded. On the HVAC step it closes with "RunVerso". On
        /// the Location step with an unsaved location it asks first: Yes stores the location and
        /// closes with "RunSaveLocation", while No drops the pending save and restores the button
        /// label. SetTab then advances from the current step.
        /// </summary>
        private void PCWMainButtonScan_Click(object sender, RoutedEventArgs e)
        {
            if (_currentButton != null)
            {
                if (_currentButton.Name == "PCWHVACSystems")
                {
                    MSselect = "RunVerso";
                    Close();
                }
                else
                {
                    if (_currentButton.Name == "PCWLocation" && LocationNeedSave)
                    {
                        // Uses Revit's TaskDialog with Yes and No buttons rather than a WPF
                        // message box.
                        TaskDialogResult res = TaskDialog.Show(Translation.NotificationTitle, Translation.NotificationProjectAddress, TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No);
                        if (res == TaskDialogResult.Yes)
                        {
                            kvHubProjectLocation.SetLocation();
                            MSselect = "RunSaveLocation";
                            Close();
                        }
                        else
                        {
                            LocationNeedSave = false;
                            this.PCWMainButtonScan.Content = Translation.PCWMainButtonScan;

                        }
                    }
                    SetTab(_currentButton.Name);
                }
            }
        }
        /// <summary>
        /// Maps the current step's name to the next step and invokes that step's click handler with
        /// null arguments, which those handlers never read. The name "PCWHVACSystems" and any
        /// unknown name fall through to default and change nothing.
        /// </summary>
        private void SetTab(string name)
        {
            switch (name)
            {
                case "PCWIntroduction":
                    PCWLocation_Click(null, null);
                    break;
                case "PCWLocation":
                    PCWWeatherInfo_Click(null, null);
                    break;
                case "PCWWeatherInfo":
                    PCWHVACSystems_Click(null, null);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Resets all four navigation buttons and their labels to the inactive look, then
        /// highlights the current pair. _currentButton and _currentTextBlock must both be set
        /// beforehand. The main button reads PCWMainButtonScan2 on the HVAC step and
        /// PCWMainButtonScan on every other step.
        /// </summary>
        private void SetActiveTab()
        {
            ControlTemplate cTempInActive = FindResource("PCWNaviInActive") as ControlTemplate;
            ControlTemplate cTempActive = FindResource("PCWNaviActive") as ControlTemplate;
            PCWIntroduction.Template = cTempInActive;
            PCWLocation.Template = cTempInActive;
            PCWWeatherInfo.Template = cTempInActive;
            PCWHVACSystems.Template = cTempInActive;
            _currentButton.Template = cTempActive;

            PCWMainButtonScan.Content = Translation.PCWMainButtonScan;
            if (_currentButton.Name == "PCWHVACSystems")
            {
                PCWMainButtonScan.Content = Translation.PCWMainButtonScan2;
            }

            Style cTextTempInActive = FindResource("PCWNaviTextInActive") as Style;
            Style cTextTempActive = FindResource("PCWNaviTextActive") as Style;
            PCWIntroductionText.Style = cTextTempInActive;
            PCWLocationText.Style = cTextTempInActive;
            PCWWeatherInfoText.Style = cTextTempInActive;
            PCWHVACSystyemsText.Style = cTextTempInActive;

            _currentTextBlock.Style = cTextTempActive;
        }
        /// <summary>
        /// Reads LocationNew without a null check, unlike LocationNewCoord, so LocationNew must be
        /// set before this or the latitude getter is called.
        /// </summary>
        public double GetLocationNewLongitude()
        {
            return LocationNew.Longitude;
        }
        public double GetLocationNewLatitude()
        {
            return LocationNew.Latitude;
        }

        private void PCWIntroduction_Click(object sender, RoutedEventArgs e)
        {
            PCWPageFrame.Navigate(new Uri("/PCWIntroduction.xaml", UriKind.Relative));
            PCWPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.RevitAddin.PCW.UI;component/PCWIntroduction.xaml", UriKind.Absolute));
            _currentButton = PCWIntroduction;
            _currentTextBlock = PCWIntroductionText;
            SetActiveTab();
        }

        /// <summary>
        /// The Location page is loaded only when an internet connection check succeeds; otherwise a
        /// NoInternetConnectionView is shown instead. In both cases the step is recorded as
        /// Location, so the main button still advances from it.
        /// </summary>
        private void PCWLocation_Click(object sender, RoutedEventArgs e)
        {
            if (UtilitiesIXVITOR.CheckForInternetConnection())
            {
                PCWPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.RevitAddin.PCW.UI;component/PCWLocation.xaml", UriKind.Absolute));
            }
            else 
            {
                ShowNoInternetConnectionPage();
            }
            _currentButton = PCWLocation;
            _currentTextBlock = PCWLocationText;

            SetActiveTab();
        }

        private void ShowNoInternetConnectionPage()
        {
            // Navigates to a content object instead of a URI, so the view is created here rather
            // than loaded from XAML.
            PCWPageFrame.Navigate( new NoInternetConnectionView());
        }

        private void PCWWeatherInfo_Click(object sender, RoutedEventArgs e)
        {
            PCWPageFrame.Navigate(new Uri("/PCWWeatherInfo.xaml", UriKind.Relative));
            PCWPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.RevitAddin.PCW.UI;component/PCWWeatherInfo.xaml", UriKind.Absolute));
            _currentButton = PCWWeatherInfo;
            _currentTextBlock = PCWWeatherInfoText;

            SetActiveTab();
        }

        private void PCWHVACSystems_Click(object sender, RoutedEventArgs e)
        {
            PCWPageFrame.Navigate(new Uri("/PCWHVACSystems.xaml", UriKind.Relative));
            PCWPageFrame.Navigate(new Uri("pack://application:,,,/Obrobex.RevitAddin.PCW.UI;component/PCWHVACSystems.xaml", UriKind.Absolute));
            _currentButton = PCWHVACSystems;
            _currentTextBlock = PCWHVACSystyemsText;

            SetActiveTab();
        }
        
        /// <summary>
        /// The close button and the cancel button both leave "Undefined" in MSselect before
        /// closing.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            MSselect = "Undefined";
            Close();
        }

        private void PCWMainButtonCancel_Click(object sender, RoutedEventArgs e)
        {
            MSselect = "Undefined";
            Close();
        }

        /// <summary>
        /// Called from a mouse-button handler on the custom title border, because DragMove requires
        /// the left mouse button to be held down while the window is moved.
        /// </summary>
        private void HUBTitleBorderMove(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

    }
}
