/*
 * Holds the final page's two choices, showing help and showing release notes, as flags that follow
 * their checkboxes. Both start false and change only through the checkbox handlers, because the
 * setters are private. A host reads them after the page is finished.
 */
using System.Windows;
using System.Windows.Controls;

namespace IXVITOR.Installer.Wpf.Views
{
    /// <summary>
    /// Interaction logic for FinishView.xaml
    /// </summary>
    public partial class FinishView : Page
    {
        /// <summary>
        /// Gets or sets show help or not.
        /// </summary>
        /// <value>Show help or not.</value>
        public bool ShowHelp { get; private set; }

        /// <summary>
        /// Gets or sets show notes or not.
        /// </summary>
        /// <value>Show notes or not.</value>
        public bool ShowNotes { get; private set; }

        /// <summary>
        /// Display release notes done.
        /// </summary>
        private void CheckboxReleaseNotes_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking clears the flag, so the value matches the checkbox's current state rather
            // than recording that it was ever checked.
            ShowNotes = false;
        }

        /// <summary>
        /// Display release notes.
        /// </summary>
        private void CheckboxReleaseNotes_Checked(object sender, RoutedEventArgs e)
        {
            ShowNotes = true;
        }

        /// <summary>
        /// Display help done.
        /// </summary>
        private void CheckboxHelp_Unchecked(object sender, RoutedEventArgs e)
        {
            ShowHelp = false;
        }

        /// <summary>
        /// Display help.
        /// </summary>
        private void CheckboxHelp_Checked(object sender, RoutedEventArgs e)
        {
            ShowHelp = true;
        }

        /// <summary>
        /// Initialises a new instance of the <see cref="FinishView"/> class.
        /// </summary>
        public FinishView()
        {
            InitializeComponent();
        }
    }
}
