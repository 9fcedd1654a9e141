/*
 * Shows an About window for one add-in folder. The constructor sets every caption from
 * AboutTranslation, then reads two version strings from Data\Version.xml under the given path. The
 * Licence and Help buttons pass documents under that same path to Process.Start.
 */
using Obrobex.Model.Config.Models.Translations;
using Obrobex.Model.Config.Models.VersoVersionControl;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Zaltafen.Common;

namespace Obrobex.Revit.Addin.About
{
    /// <summary>
    /// About window for the add-in folder it is given: shows the versions of its Data\Version.xml; Licence and
    /// Help open the documents the installer puts beside the add-in (Docs\Licence\Eula.rtf, Docs\Help\index.html).
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Base folder for every file the window reads or opens; each path below is combined onto
        /// it.
        /// </summary>
        private readonly string path;

        public MainWindow(string path)
        {
            InitializeComponent();
            this.path = path;

            AboutTranslation translation = new AboutTranslation();
            Title = translation.TextblockTitle;
            textblockTitle.Text = translation.TextblockTitle;
            runVersion.Text = translation.RunVersion;
            runVersionName.Text = translation.RunVersionName;
            textblockCooperation.Text = translation.TextblockCooperation;
            textblockCopyright.Text = translation.AboutCopyright;
            buttonLicence.Content = translation.AboutLicenceButton;
            buttonHelp.Content = translation.AboutHelpButton;
            buttonClose.Content = translation.CloseButtonText;

            // The as cast gives null when deserialization yields no VersoVersionControl, and the
            // null-conditional reads below then set null version texts rather than throwing.
            VersoVersionControl version = UtilitiesZaltafen.DeserializeXml(Path.Combine(path, "Data\\Version.xml"), typeof(VersoVersionControl)) as VersoVersionControl;
            runVersionNumber.Text = version?.CompatibleRevitAddinVersion;
            runVersionNameNumber.Text = version?.ObrobexVersoVersion;
        }

        private void ButtonLicence_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(Path.Combine(path, "Docs\\Licence\\Eula.rtf"));
        }

        private void ButtonHelp_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(Path.Combine(path, "Docs\\Help\\index.html"));
        }

        /// <summary>
        /// Closing without setting DialogResult makes a ShowDialog call return false.
        /// </summary>
        private void ButtonClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
