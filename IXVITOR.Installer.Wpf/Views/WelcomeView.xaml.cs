/*
 * Defines the welcome page, which only builds its XAML layout of an empty grid; its Loaded handler
 * is wired from the XAML but does nothing.
 */
using System.Windows;
using System.Windows.Controls;

namespace IXVITOR.Installer.Wpf.Views
{
    /// <summary>
    /// Interaction logic for WelcomeView.xaml
    /// </summary>
    public partial class WelcomeView : Page
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="WelcomeView"/> class.
        /// </summary>
        public WelcomeView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
    }
}
