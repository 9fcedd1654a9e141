/*
 * Shows the release notes page: a title header and a read-only rich text box filled from an RTF
 * file whose path is given at construction.
 */
using System.Windows;
using System.Windows.Controls;

using System.IO;
using IXVITOR.Installer.Wpf.Common.Views;

namespace IXVITOR.Installer.Wpf.Views
{
    /// <summary>
    /// Interaction logic for ReleaseNotesView.xaml
    /// </summary>
    public partial class ReleaseNotesView : Page
    {
        /// <summary>
        /// The path is kept until the rich text box loads and is not checked earlier.
        /// </summary>
        private string releaseNotesSourceFile;

        /// <summary>
        /// Initialisation release notes source file.
        /// </summary>
        /// <param name="releaseNotesSourceFile"></param>
        public ReleaseNotesView(string releaseNotesSourceFile)
        {
            InitializeComponent();

            this.releaseNotesSourceFile = releaseNotesSourceFile;
        }

        /// <summary>
        /// Load rich textbox and insert rtf into it.
        /// </summary>
        private void RichtextboxReleaseNotes_Loaded(object sender, RoutedEventArgs e)
        {
            RichTextBox richTextbox = sender as RichTextBox;
            // The file is opened only when the box loads. FileMode.Open throws if the file is
            // missing, and the stream is closed once the RTF is loaded into the box's selection.
            using (FileStream releaseNotesFileStream = new FileStream(releaseNotesSourceFile, FileMode.Open, FileAccess.Read))
            {
                richTextbox.Selection.Load(releaseNotesFileStream, DataFormats.Rtf);
            }
        }

        /// <summary>
        /// Load title.
        /// </summary>
        private void ReleaseNotesPage_Loaded(object sender, RoutedEventArgs e)
        {
            Title.Content = new TitleView("Release notes");
        }
    }
}
