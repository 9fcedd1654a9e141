using System.Windows.Controls;
using Obrobex.Model.Config.Models.Translations;

namespace Obrobex.Revit.Addin.UI.Common
{
    /// <summary>The page the wizard and the HUB show instead of their content when there is no connection.</summary>
    public partial class NoInternetConnectionView : Page
    {
        public NoInternetConnectionView()
        {
            InitializeComponent();
            NoInternetConnectionTranslation translation = new NoInternetConnectionTranslation();
            textblockTitle.Text = translation.NotificationNoInternetTitle;
            textblockDescription.Text = translation.TextblockDescription;
        }
    }
}
