/*
 * Opening wizard page that only loads its markup; pressing Next on it moves the wizard to the
 * environment check.
 */
#pragma warning disable IDE1006 // Naming Styles

namespace IXVITOR.Uninstaller.Wpf.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for WelcomeView.xaml.
    /// </summary>
    public partial class WelcomeView : Page
    {
        public WelcomeView()
        {
            this.InitializeComponent();
        }
    }
}
