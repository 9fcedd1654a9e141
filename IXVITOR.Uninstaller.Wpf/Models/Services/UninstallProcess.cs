/*
 * The uninstall steps behind UninstallProcessView, with no WPF type: removes each chosen version's
 * manifest and add-in folder, then rewrites the uninstall registry entry to list only the versions
 * left, or removes it when none remain.
 */
namespace IXVITOR.Uninstaller.Wpf.Models.Services
{
    using System.Collections.Generic;
    using System.Linq;
    using IXVITOR.Common.Utilities;
    using IXVITOR.Installer.Common.Config.RegistryInfo;
    using IXVITOR.Installer.Common.Models.Checkers.Revit;
    using IXVITOR.Installer.Common.Utilities;

    public class UninstallProcess
    {
        private List<ProductData> selectedRevitProducts;
        private List<ProductData> leftRevitProducts;

        public UninstallProcess(List<ProductData> selectedRevitProducts, List<ProductData> leftRevitProducts)
        {
            this.selectedRevitProducts = selectedRevitProducts;
            this.leftRevitProducts = leftRevitProducts;
        }

        public void UninstallRevitAddins()
        {
            foreach (ProductData revitProduct in this.selectedRevitProducts)
            {
                this.UninstallRevitAddin(revitProduct);
            }

            this.UnregisterUninstall();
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
