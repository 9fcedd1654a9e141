/*
 * Shows four pressure-system picks and a yes/no option, all held in the main window's shared
 * VersoData, and lets the user ask to pick one of those systems. On load the page finds its host
 * MainWindow. It sets the check box from VersoData and fills each label from the MechanicalSystems
 * item whose Name matches. Each pick button writes a key into MSselect and closes that window, and
 * the check box handlers write their state back into VersoData.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.DB.Mechanical;
using Obrobex.RevitAddin.PCW;
using Obrobex.Model.Config.Models.Translations;

namespace Obrobex.RevitAddin.PCW.UI
{
    /// <summary>
    /// Interaction logic for PCWHVACSystems.xaml
    /// </summary>
    public partial class HVACSystems : Page, INotifyPropertyChanged
    {
        #region Properties

        private PcwHvacSystemsTranslation _translation;
        /// <summary>
        /// Host window, set only in the Loaded handler; the click and check box handlers rely on
        /// Loaded having run first.
        /// </summary>
        private MainWindow mw;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // Copying the delegate to a local means a subscriber removed between the null test and
            // the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public PcwHvacSystemsTranslation Translation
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
        public HVACSystems()
        {
            InitializeComponent();

            Translation = new PcwHvacSystemsTranslation();

            // Making the page its own DataContext lets the XAML bind to Translation.
            this.DataContext = this;

        }
        #endregion
        private void pgPCWHVACSystems_Loaded(object sender, RoutedEventArgs e)
        {
            // mw must be assigned before IsChecked is set below, because setting it to true raises
            // the Checked handler, which writes through mw.
            mw = Window.GetWindow(this) as MainWindow;

            this.CheckBoxMagiCADQuestion.IsChecked = mw.VersoData?.VersoMagiCADQuestion ?? false;
            this.CheckBoxMagiCADQuestion.IsEnabled = mw.VersoData?.VersoMagiCADQuestionVisible ?? false;
            if (mw.VersoData != null)
            {
                if (mw.VersoData.MechanicalSystems != null)
                    foreach (PCWViewModelItem item in mw.VersoData.MechanicalSystems)
                    {
                        // Names other than these four are ignored, and if several items share a
                        // name, the last one read sets the label.
                        switch (item.Name)
                        {
                            case "PickOutdoorAirPressure":
                                lbPickOutdoorAirPressure.Text = item.RevitObjectName;
                                break;
                            case "PickSupplyAirPressure":
                                lbPickSupplyAirPressure.Text = item.RevitObjectName;
                                break;
                            case "PickExtractAirPressure":
                                lbPickExtractAirPressure.Text = item.RevitObjectName;
                                break;
                            case "PickExhaustAirPressure":
                                lbPickExhaustAirPressure.Text = item.RevitObjectName;
                                break;
                        }
                    }
            }
        }

        private void btPickOutdoorAirPressure_Click(object sender, RoutedEventArgs e)
        {
            // The key written here is the same string the Loaded switch matches, so it names which
            // of the four systems was asked for.
            mw.MSselect = "PickOutdoorAirPressure";
            mw.Close();
        }

        private void tbPickSupplyAirPressure_Click(object sender, RoutedEventArgs e)
        {
            mw.MSselect = "PickSupplyAirPressure";
            mw.Close();
        }

        private void btPickExtractAirPressure_Click(object sender, RoutedEventArgs e)
        {
            mw.MSselect = "PickExtractAirPressure";
            mw.Close();
        }

        private void btPickExhaustAirPressure_Click(object sender, RoutedEventArgs e)
        {
            mw.MSselect = "PickExhaustAirPressure";
            mw.Close();
        }

        private void CheckBoxMagiCADQuestion_Unchecked(object sender, RoutedEventArgs e)
        {
            // GetValueOrDefault turns an undetermined (null) state into false.
            mw.VersoData.VersoMagiCADQuestion = this.CheckBoxMagiCADQuestion.IsChecked.GetValueOrDefault();
        }

        private void CheckBoxMagiCADQuestion_Checked(object sender, RoutedEventArgs e)
        {
            mw.VersoData.VersoMagiCADQuestion = this.CheckBoxMagiCADQuestion.IsChecked.GetValueOrDefault();
        }
    }
}
