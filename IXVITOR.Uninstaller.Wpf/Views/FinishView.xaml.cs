/*
 * Final wizard page; it only loads its markup, and pressing Next on it closes the wizard.
 */
namespace IXVITOR.Uninstaller.Wpf.Views
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for FinishView.xaml.
    /// </summary>
    public partial class FinishView : Page
    {
        public FinishView()
        {
            this.InitializeComponent();
        }
    }
}
