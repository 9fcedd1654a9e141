/*
 * Defines an empty sign-in page; it only builds its XAML, which holds an empty grid, and has no
 * behaviour.
 */
using System.Windows;
using System.Windows.Controls;


namespace IXVITOR.Installer.Wpf.Views
{
    /// <summary>
    /// Interaction logic for SignInView.xaml
    /// </summary>
    public partial class SignInView : Page
    {
        /// <summary>
        /// Initialises a new instance of the <see cref="SignInView"/> class.
        /// </summary>
        public SignInView()
        {
            InitializeComponent();
        }
    }
}
