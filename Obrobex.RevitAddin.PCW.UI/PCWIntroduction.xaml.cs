/*
 * Code-behind for the introduction page, which only creates the page's translated text and binds
 * the page to itself; it holds no other state or handlers.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Obrobex.RevitAddin.PCW;
using Obrobex.Model.Config.Models.Translations;

namespace Obrobex.RevitAddin.PCW.UI
{
    /// <summary>
    /// Interaction logic for PCWIntroduction.xaml
    /// </summary>
    public partial class PCWIntroduction : Page, INotifyPropertyChanged
    {
        #region Properties
        private PcwIntroductionTranslation _translation;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            // The local copy stops a subscriber that unsubscribes between the null test and the
            // call from causing a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        public PcwIntroductionTranslation Translation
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
        public PCWIntroduction()
        {
            InitializeComponent();

            Translation = new PcwIntroductionTranslation();

            // With the page as its own DataContext, the XAML can bind to Translation, whose setter
            // raises the change notice.
            this.DataContext = this;

        }
        #endregion
    }
}
