/*
 * Edits eight design values, outdoor and indoor temperature and humidity for winter and summer,
 * held as named parameters on the host MainWindow's VersoData.VersoInput. Page_Loaded caches the
 * window in _mw and copies each parameter's string value into its text box. The plus and minus
 * buttons step a box's text in whole numbers through UtilitiesZaltafenWPF.Increase. Page_Unloaded
 * parses every box and writes it back, temperatures in Celsius and humidities as a percentage.
 * Unloaded depends on _mw being set by Loaded, and until the page unloads, edits live only in the
 * text boxes.
 */
using Obrobex.Model.Config.Models.Translations;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Win = System.Windows;

namespace Obrobex.RevitAddin.PCW.UI
{
    /// <summary>
    /// Interaction logic for PCWWeatherInfo.xaml
    /// </summary>
    public partial class PCWWeatherInfo : Page, INotifyPropertyChanged
    {
        PcwWeatherInfoTranslation _translation;
        public event PropertyChangedEventHandler PropertyChanged;

        MainWindow _mw;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public PcwWeatherInfoTranslation Translation
        {
            get { return _translation; }
            set { _translation = value; OnPropertyChanged("Translation"); }
        }

        public PCWWeatherInfo()
        {
            InitializeComponent();            
            Translation = new PcwWeatherInfoTranslation();
            // The page is its own DataContext, so bindings resolve against its Translation
            // property.
            DataContext = this;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            _mw = Window.GetWindow(this) as MainWindow;
            // Both handlers are attached on the Page root, so sender is this page and the check
            // passes in normal use.
            PCWWeatherInfo page = sender as PCWWeatherInfo;
            if (page != null && _mw.VersoData != null)
            {
                // These parameter names must match those written in Page_Unloaded, or a value
                // would be read from one parameter and saved to another.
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

        #region "++/--"
        private void PCWOutsideAirTempWin_Down_Click(object sender, RoutedEventArgs e)
        {
            // Each button pair steps one text box by 1 or -1, and the text is rounded to a whole
            // number first, so 21.4 becomes 20 after a minus click.
            UtilitiesZaltafenWPF.Increase(ref PCWOutsideAirTempWin_Text, -1);
        }

        private void PCWOutsideAirTempWin_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWOutsideAirTempWin_Text, 1);
        }

        private void PCWOutsideHumWin_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWOutsideHumWin_Text, -1);
        }

        private void PCWOutsideHumWin_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWOutsideHumWin_Text, 1);
        }

        private void PCWInsideAirTempWin_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWInsideAirTempWin_Text, -1);
        }

        private void PCWInsideAirTempWin_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWInsideAirTempWin_Text, 1);
        }

        /// <summary>
        /// Although named for summer, this pair sits in the winter column of the indoor humidity
        /// row and steps the winter box; the pair named for winter steps the summer box.
        /// </summary>
        private void PCWInsideAirHumSum_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWInsideAirHumWin_Text, -1);
        }

        private void PCWInsideAirHumSum_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWInsideAirHumWin_Text, 1);
        }

        private void PCWOutsideAirTemSum_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWOutsideAirTemSum_Text, -1);
        }

        private void PCWOutsideAirTemSum_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWOutsideAirTemSum_Text, 1);
        }

        private void PCWOutsideHumSum_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWOutsideHumSum_Text, -1);
        }

        private void PCWOutsideHumSum_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWOutsideHumSum_Text, 1);
        }

        private void PCWInsideAirTempSum_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWInsideAirTempSum_Text, -1);
        }

        private void PCWInsideAirTempSum_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWInsideAirTempSum_Text, 1);
        }

        private void PCWInsideAirHumWin_Down_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWInsideAirHumSum_Text, -1);
        }

        private void PCWInsideAirHumWin_Up_Click(object sender, RoutedEventArgs e)
        {
            UtilitiesZaltafenWPF.Increase(ref PCWInsideAirHumSum_Text, 1);
        }
        #endregion
        /// <summary>
        /// Values are written only here, when the page is removed from the element tree.
        /// </summary>
        private void Page_Unloaded(object sender, RoutedEventArgs e)
        {
            PCWWeatherInfo page = sender as PCWWeatherInfo;
            if (page != null && _mw.VersoData != null)
            {
                SaveValue("OutdoorAirTemperatureWinter", PCWOutsideAirTempWin_Text, Autodesk.Revit.DB.UnitTypeId.Celsius);
                SaveValue("OutdoorAirTemperatureSummer", PCWOutsideAirTemSum_Text, Autodesk.Revit.DB.UnitTypeId.Celsius);
                SaveValue("OutdoorAirHumidityWinter", PCWOutsideHumWin_Text, Autodesk.Revit.DB.UnitTypeId.Percentage);
                SaveValue("OutdoorAirHumiditySummer", PCWOutsideHumSum_Text, Autodesk.Revit.DB.UnitTypeId.Percentage);

                // Indoor values keep the same units as outdoor ones: temperatures with
                // UnitTypeId.Celsius, humidities with UnitTypeId.Percentage.
                SaveValue("IndoorAirTemperatureWinter", PCWInsideAirTempWin_Text, Autodesk.Revit.DB.UnitTypeId.Celsius);
                SaveValue("IndoorAirTemperatureSummer", PCWInsideAirTempSum_Text, Autodesk.Revit.DB.UnitTypeId.Celsius);
                SaveValue("IndoorAirHumidityWinter", PCWInsideAirHumWin_Text, Autodesk.Revit.DB.UnitTypeId.Percentage);
                SaveValue("IndoorAirHumiditySummer", PCWInsideAirHumSum_Text, Autodesk.Revit.DB.UnitTypeId.Percentage);
            }
        }

        /// <summary>
        /// A box that holds no number leaves the stored value as it was.
        /// </summary>
        private void SaveValue(string parameterName, TextBox textBox, Autodesk.Revit.DB.ForgeTypeId unit)
        {
            if (UtilitiesZaltafenWPF.TryGetValue(textBox, out double value))
            {
                _mw.VersoData.VersoInput.SetParameterValue(parameterName, value, unit);
            }
        }
    }
}
