/*
 * At startup, reads the add-in's uninstall entry from the registry and opens the wizard window
 * with the versions it lists. If the lookup returns no values, startup throws instead.
 */
namespace IXVITOR.Uninstaller.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using IXVITOR.Installer.Common.Config.RegistryInfo;
    using IXVITOR.Installer.Common.Utilities;
    using IXVITOR.Uninstaller.Wpf.Views;

    /// <summary>
    /// Interaction logic for App.xaml.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// on app startup.
        /// </summary>
        /// <param name="sender">sender parameter.</param>
        /// <param name="e">e eventargs.</param>
        public void App_Startup(object sender, StartupEventArgs e)
        {
            List<string> installedVersions = new List<string>();
            // Names the two values to fetch from the uninstall entry, each paired with an empty
            // string as its starting value.
            Dictionary<string, string> keysList = new Dictionary<string, string> { { "InstalledVersions", string.Empty }, { "CheckerSettingsLocation", string.Empty } };
            Dictionary<string, string> keyValuesDictionary = RegistryHelper.GetUninstallKeyValues(Constants.DisplayName, keysList);
            if (keyValuesDictionary.Any())
            {
                // The versions are stored as one space-separated string, so "2019 2020" becomes
                // two entries; an empty string yields a single empty entry.
                installedVersions = new List<string>(keyValuesDictionary["InstalledVersions"].Split(' '));
                var uninstallerWizardWindow = new WizardView(installedVersions, keyValuesDictionary["CheckerSettingsLocation"]);
                uninstallerWizardWindow.Show();
            }
            else
            {
                // Thrown from the Startup handler, so the wizard window is never created.
                throw new Exception("Uninstall file not found.");
            }
        }
    }
}
