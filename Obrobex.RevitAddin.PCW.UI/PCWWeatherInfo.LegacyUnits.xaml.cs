/*
 * Lets the user view and step eight outdoor and indoor temperature and humidity values, for winter
 * and summer, that are stored as named parameters in the main window's VersoData.VersoInput. On
 * load it reads each parameter as a string into its text box. The up and down buttons hand a box
 * and a step of 1 or -1 to a shared helper. On unload each box is parsed back and written with its
 * unit, Celsius for temperatures and percentage for humidity. The parameter names used when
 * loading and saving must stay paired with the same boxes, or a value would be read from one
 * parameter and saved into another.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Obrobex.RevitAddin.PCW;
using Obrobex.Model.Config.Models.Translations;

namespace Obrobex.RevitAddin.PCW.UI
{
    /// <summary>
    /// Interaction logic for PCWWeatherInfo.xaml
    /// </summary>
    public partial class PCWWeatherInfo : Page, INotifyPropertyChanged
    {
        #region Properties
        private PcwWeatherInfoTranslation _translation;
        /// <summary>
        /// Host window, assigned in Page_Loaded and read again in Page_Unloaded, so the page must
        /// have loaded before it unloads.
        /// </summary>
        private MainWindow _mw;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Taking a local copy of the delegate means a subscriber removed after the null test
            // cannot cause a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Raising the change notice makes bindings to Translation re-read it when a new object is
        /// set.
        /// </summary>
        public PcwWeatherInfoTranslation Translation
        {
            get { return _translation; }
            set
            {
                _translation = value;
                OnPropertyChanged("Translation");
            }
        }
        #endregion
        #region Constructor
        public PCWWeatherInfo()
        {
            InitializeComponent();

            Translation = new PcwWeatherInfoTranslation();

            // The page serves as its own DataContext so the XAML bindings reach Translation.
            this.DataContext = this;

        }
        #endregion

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _mw = System.Windows.Window.GetWindow(this) as MainWindow;

            // The cast yields null for any other sender, in which case nothing is filled.
            var page = sender as PCWWeatherInfo;

            // A null VersoData leaves all eight boxes as the XAML set them.
            if (page != null && _mw.VersoData != null)
            {
                // Each box shows its parameter's stored value as text, and Page_Unloaded writes
                // the edited values back under the same names.
                PCWOutsideAirTempWin_Text.Text = _mw.VersoData.VersoInput.GetParameterValueString("OutdoorAirTemperatureWinter");
                PCWOutsideAirTemSum_Text.Text = _mw.VersoData.VersoInput.GetParameterValueString("OutdoorAirTemperatureSummer");
                PCWOutsideHumWin_Text.Text = _mw.VersoData.VersoInput.GetParameterValueString("OutdoorAirHumidityWinter");
                PCWOutsideHumSum_Text.Text = _mw.VersoData.VersoInput.GetParameterValueString("OutdoorAirHumiditySummer");

                PCWInsideAirTempWin_Text.Text = _mw.VersoData.VersoInput.GetParameterValueString("IndoorAirTemperatureWinter");
                PCWInsideAirTempSum_Text.Text = _mw.VersoData.VersoInput.GetParameterValueString("IndoorAirTemperatureSummer");
                PCWInsideAirHumWin_Text.Text = _mw.VersoData.VersoInput.GetParameterValueString("IndoorAirHumidityWinter");
                PCWInsideAirHumSum_Text.Text = _mw.VersoData.VersoInput.GetParameterValueString("IndoorAirHumiditySummer");
            }
        }

        private void PCWOutsideAirTempWin_Down_Click(object sender, RoutedEventArgs e)
        {
            // The TextBox field is passed by ref together with the step, which is -1 in each Down
            // handler and 1 in each Up handler.
            UtilitiesZaltafenWPF.Increase(ref this.PCWOutsideAirTempWin_Text, -1);
        }

        private void PCWOutsideAirTempWin_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWOutsideAirTempWin_Text, 1);
        }

        private void PCWOutsideHumWin_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWOutsideHumWin_Text, -1);
        }

        private void PCWOutsideHumWin_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWOutsideHumWin_Text, 1);
        }

        private void PCWInsideAirTempWin_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWInsideAirTempWin_Text, -1);
        }

        private void PCWInsideAirTempWin_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWInsideAirTempWin_Text, 1);
        }

        private void PCWInsideAirHumSum_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWInsideAirHumWin_Text, -1);
        }

        private void PCWInsideAirHumSum_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWInsideAirHumWin_Text, 1);
        }

        private void PCWOutsideAirTemSum_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWOutsideAirTemSum_Text, -1);
        }

        private void PCWOutsideAirTemSum_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWOutsideAirTemSum_Text, 1);
        }

        private void PCWOutsideHumSum_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWOutsideHumSum_Text, -1);
        }

        private void PCWOutsideHumSum_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWOutsideHumSum_Text, 1);
        }

        private void PCWInsideAirTempSum_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWInsideAirTempSum_Text, -1);
        }

        private void PCWInsideAirTempSum_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWInsideAirTempSum_Text, 1);
        }
        private void PCWInsideAirHumWin_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWInsideAirHumSum_Text, -1);
        }

        private void PCWInsideAirHumWin_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref this.PCWInsideAirHumSum_Text, 1);
        }

        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            // Saving runs when the page unloads, so edits reach VersoData when the user leaves
            // this page, not on each change to a box.
            var page = sender as PCWWeatherInfo;

            // The same guard as in Page_Loaded applies: with no VersoData, nothing is saved.
            if (page != null && _mw.VersoData != null)
            {
                // Each value is saved with the unit matching its kind, DUT_CELSIUS for the four
                // temperatures and DUT_PERCENTAGE for the four humidities.
                SaveValue("OutdoorAirTemperatureWinter", PCWOutsideAirTempWin_Text, DisplayUnitType.DUT_CELSIUS);
                SaveValue("OutdoorAirTemperatureSummer", PCWOutsideAirTemSum_Text, DisplayUnitType.DUT_CELSIUS);
                SaveValue("OutdoorAirHumidityWinter", PCWOutsideHumWin_Text, DisplayUnitType.DUT_PERCENTAGE);
                SaveValue("OutdoorAirHumiditySummer", PCWOutsideHumSum_Text, DisplayUnitType.DUT_PERCENTAGE);
                SaveValue("IndoorAirTemperatureWinter", PCWInsideAirTempWin_Text, DisplayUnitType.DUT_CELSIUS);
                SaveValue("IndoorAirTemperatureSummer", PCWInsideAirTempSum_Text, DisplayUnitType.DUT_CELSIUS);
                SaveValue("IndoorAirHumidityWinter", PCWInsideAirHumWin_Text, DisplayUnitType.DUT_PERCENTAGE);
                SaveValue("IndoorAirHumiditySummer", PCWInsideAirHumSum_Text, DisplayUnitType.DUT_PERCENTAGE);
            }
        }

        /// <summary>
        /// A box that holds no number leaves the stored value as it was.
        /// </summary>
        private void SaveValue(string parameterName, TextBox textBox, DisplayUnitType unit)
        {
            // Only a true result from TryGetValue leads to a write, using the parsed number and
            // the unit chosen by the caller.
            if (UtilitiesZaltafenWPF.TryGetValue(textBox, out double value))
            {
                _mw.VersoData.VersoInput.SetParameterValue(parameterName, value, unit);
            }
        }
    }
}
