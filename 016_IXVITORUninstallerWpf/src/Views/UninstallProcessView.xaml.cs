/*
 * Processes the chosen versions on a background task, then updates or removes the registry
 * uninstall entry. It then raises a completion event back on the UI thread. The constructor works
 * out which installed versions remain. The uninstall entry is rewritten to list only those
 * versions, or removed when none remain. The wizard listens for the completion event to move to
 * the finish page.
 */
namespace IXVITOR.Uninstaller.Wpf.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using IXVITOR.Common.Utilities;
    using IXVITOR.Installer.Common.Config.RegistryInfo;
    using IXVITOR.Installer.Common.Models.Checkers.Revit;
    using IXVITOR.Installer.Common.Utilities;

    /// <summary>
    /// Interaction logic for UninstallProcessView.xaml.
    /// </summary>
    public partial class UninstallProcessView : Page
    {
        /// <summary>
        /// Versions the user picked; each is handled by UninstallRevitAddin.
        /// </summary>
        private List<ProductData> selectedRevitProducts;
        private List<ProductData> installedRevitProducts;
        /// <summary>
        /// Installed versions not picked; these decide whether the uninstall entry is kept.
        /// </summary>
        private List<ProductData> leftRevitProducts;

        public UninstallProcessView(List<ProductData> selectedRevitProducts, List<ProductData> installedRevitProducts)
        {
            this.InitializeComponent();
            this.DataContext = this;
            this.selectedRevitProducts = selectedRevitProducts;
            this.installedRevitProducts = installedRevitProducts;
            // Matches on the Version value rather than on the object: installed 2019, 2020 and
            // 2021 with 2020 selected leaves 2019 and 2021.
            this.leftRevitProducts = this.installedRevitProducts.Where(x => !this.selectedRevitProducts.Any(y => y.Version == x.Version)).ToList();
        }

        public event EventHandler UninstallComplete;

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs on a thread-pool task so the page can show while the work runs.
            Task.Factory.StartNew(() => this.UninstallRevitAddins());
        }

        private void UninstallRevitAddins()
        {
            foreach (ProductData revitProduct in this.selectedRevitProducts)
            {
                this.UninstallRevitAddin(revitProduct);
            }

            this.UnregisterUninstall();

            // Raised through the Dispatcher because the handler navigates the wizard frame, which
            // must happen on the UI thread; Invoke waits until the handler returns.
            this.Dispatcher.Invoke(() =>
            {
                this.UninstallComplete?.Invoke(this, EventArgs.Empty);
            });
        }

        private void UnregisterUninstall()
        {
            var keysList = new Dictionary<string, string> { { "InstalledVersions", string.Empty } };
            var keyValuesDictionary = RegistryHelper.GetUninstallKeyValues(Constants.DisplayName, keysList);
            // If the entry yields no values, it is unregistered with the true flag, the same as
            // when no versions remain.
            if (keyValuesDictionary.Any())
            {
                var versions = string.Empty;
                if (this.leftRevitProducts.Any())
                {
                    foreach (var product in this.leftRevitProducts)
                    {
                        // Each version gets a leading space, so Substring(1) drops only the first
                        // one: 2019 and 2021 build " 2019 2021", which becomes "2019 2021", the
                        // same form App splits at startup.
                        versions += " " + product.Version;
                    }

                    keyValuesDictionary["InstalledVersions"] = versions.Substring(1);
                    // Passes the false flag together with the shortened list, while the other
                    // branches pass true and no values.
                    RegistryHelper.UnregisterUninstallProgram(Constants.DisplayName, false, keyValuesDictionary);
                }
                else
                {
                    RegistryHelper.UnregisterUninstallProgram(Constants.DisplayName, true, null);
                }
            }
            else
            {
                RegistryHelper.UnregisterUninstallProgram(Constants.DisplayName, true, null);
            }
        }

        /// <summary>
        /// Builds the manifest file path and the add-in folder path for one product from its stored
        /// environment, directory and name settings.
        /// </summary>
        private void UninstallRevitAddin(ProductData product)
        {
            string manifestFilePath = DirectoryHelper.DestinationFileBuilder(
                product.ManifestDestinationEnvironment,
                product.ManifestDestinationDirectory,
                product.ManifestName,
                true);

            string addinFolderPath = DirectoryHelper.DestinationFolderBuilder(
                product.AddinDestinationEnvironment,
                product.AddinDestinationDirectory,
                true);
        }
    }
}
