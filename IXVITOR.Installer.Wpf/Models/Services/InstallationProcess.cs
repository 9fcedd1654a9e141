/*
 * The install steps behind InstallationProcessView, with no WPF type: copies the shared settings
 * file, installs each selected product in turn by copying and filling in its manifest and copying
 * its runtime tree, then writes the uninstall registry entry. Progress is reported through
 * ProductStarted and FileCopied; each product's copied file names go into the given Logger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXVITOR.Common.Utilities;
using IXVITOR.Installer.Common.Config;
using RegistryInfo = IXVITOR.Installer.Common.Config.RegistryInfo;
using IXVITOR.Installer.Common.Models.Checkers.Revit;
using IXVITOR.Installer.Common.Models.Logs;
using IXVITOR.Installer.Common.Utilities;

namespace IXVITOR.Installer.Wpf.Models.Services
{
    public class InstallationProcess
    {
        private InstallerLocalData installerLocalData;
        private List<ProductData> selectedRevitProducts;

        public Logger Logger { get; }

        /// <summary>Product name and the number of .dll files to copy for it.</summary>
        public event Action<string, int> ProductStarted;
        public event Action FileCopied;

        public InstallationProcess(InstallerLocalData installerLocalData, List<ProductData> selectedRevitProducts, Logger logger)
        {
            this.installerLocalData = installerLocalData;
            this.selectedRevitProducts = selectedRevitProducts;
            Logger = logger;
        }

        public void InstallRevitAddins()
        {
            // The settings file is copied before any product, whichever versions were chosen.
            DirectoryHelper.CopySourceFile(InstallerLocalData.ApplicationSettingsSourceFile, 
                                           installerLocalData.ApplicationSettingsDestinationFile, 
                                           true);
            foreach (ProductData product in selectedRevitProducts)
            {
                InstallRevitAddin(product);
            }
            // The uninstall entry is written only after every selected product has been installed,
            // so it can list all of them.
            RegisterUninstall();
        }
        private void RegisterUninstall()
        {
            // Seeds the lookup with InstalledVersions defaulting to an empty string; the same
            // dictionary later collects every value written to the uninstall key.
            Dictionary<string, string> values = new Dictionary<string, string>();
            values.Add("InstalledVersions", "");

            Dictionary<string, string> uninstallValues = RegistryHelper.GetUninstallKeyValues(RegistryInfo.Constants.DisplayName, values);
            string installedVersions = "";
            // An existing entry means earlier versions are kept and merged: with "2019 2020"
            // stored and 2020 and 2021 selected, the list becomes 2019, 2020, 2021 with no
            // duplicate.
            if (uninstallValues.Any())
            {
                List<string> versions = new List<string>(uninstallValues["InstalledVersions"].Split(' '));
                foreach (ProductData product in selectedRevitProducts)
                {
                    if (!versions.Contains(product.Version))
                    {
                        versions.Add(product.Version);
                    }
                }
                foreach (string version in versions)
                {
                    installedVersions += " " + version;
                }
                // Each version was joined with a leading space, so Substring(1) drops the first
                // one, turning " 2019 2020 2021" into "2019 2020 2021". The indexer is used
                // because the key already exists from the seed.
                values["InstalledVersions"] = installedVersions.Substring(1);
            }
            else
            {
                foreach (ProductData product in selectedRevitProducts)
                {
                    installedVersions += " " + product.Version;
                }
                values["InstalledVersions"] = installedVersions.Substring(1);
            }

            values.Add("DisplayName", RegistryInfo.Constants.DisplayName);
            values.Add("ApplicationVersion", RegistryInfo.Constants.ApplicationVersion);
            values.Add("Publisher", RegistryInfo.Constants.Publisher);
            values.Add("DisplayVersion", RegistryInfo.Constants.DisplayVersion);
            // Stored as a year-month-day string with no separators.
            values.Add("InstallDate", DateTime.Now.ToString("yyyyMMdd"));
            // Each folder copy is paired with a value that points into it: the uninstaller folder
            // with UninstallString, the data folder with CheckerSettingsLocation, and the images
            // folder with DisplayIcon.
            DirectoryHelper.CopySourceFolder(InstallerLocalData.UninstallSourceFolder,
                                             installerLocalData.UninstallDestinationFolder,
                                             true);
            values.Add("UninstallString", installerLocalData.UninstallDestinationFile);
            DirectoryHelper.CopySourceFolder(InstallerLocalData.DataSourceFolder,
                                             installerLocalData.DataDestinationFolder,
                                             true);
            values.Add("CheckerSettingsLocation", installerLocalData.CheckerDestinationFile);
            DirectoryHelper.CopySourceFolder(InstallerLocalData.ImagesSourceFolder,
                                             installerLocalData.ImagesDestinationFolder,
                                             true);
            string iconFullPath = Path.Combine(installerLocalData.ImagesDestinationFolder, RegistryInfo.Constants.DisplayIconName);
            values.Add("DisplayIcon", iconFullPath);
            // All gathered values are written in one call under the display name.
            RegistryHelper.RegisterUninstallProgram(RegistryInfo.Constants.DisplayName, values);
        }
        private bool InstallRevitAddin(ProductData product)
        {
            // Sources are laid out per version: for version 2020 the manifest comes from
            // InstallData\2020\AddIn\Install and the runtime comes from InstallData\2020\Runtime
            // under the source folder.
            string addInSourceFile = Path.Combine(RegistryInfo.Constants.SourceFolder, 
                                                  @"InstallData\" + product.Version + @"\AddIn\Install\" + product.ManifestName);
            string addInDestinationFile = DirectoryHelper.DestinationFileBuilder(product.ManifestDestinationEnvironment,
                                                                                 product.ManifestDestinationDirectory,
                                                                                 product.ManifestName, 
                                                                                 true);
            string runtimeSourceFolder = Path.Combine(RegistryInfo.Constants.SourceFolder, 
                                                      @"InstallData\" + product.Version + @"\Runtime");
            // Runtime files go into one subfolder per version, so versions installed side by side
            // do not overwrite each other.
            string addinDestinationFolder = Path.Combine(installerLocalData.AddinDestinationFolder, product.Version);

            // The progress maximum counts .dll files at any depth under the runtime folder, and
            // the bar is reset to zero for each product.
            int fileCount = Directory.EnumerateFiles(runtimeSourceFolder, "*.dll", SearchOption.AllDirectories).Count();
            ProductStarted?.Invoke(product.Name, fileCount);
            // Only the destination copy is edited next. The source keeps its {AssemblyFile}
            // placeholder, which is replaced with the full path of the product's assembly inside
            // the per-version runtime folder.
            DirectoryHelper.CopySourceFile(addInSourceFile, addInDestinationFile, true);
            string assemblyTargetFile = Path.Combine(addinDestinationFolder, product.AssemblyFileName);
            string addinFileContents = File.ReadAllText(addInDestinationFile);
            addinFileContents = addinFileContents.Replace("{AssemblyFile}", assemblyTargetFile);
            File.WriteAllText(addInDestinationFile, addinFileContents);
            List<string> files = new List<string>();
            // Copying the runtime tree fills files with the names of the copied files.
            Install(runtimeSourceFolder, addinDestinationFolder, ref files);

            // Overwritten for each product, so the log keeps the time of the last product
            // installed.
            Logger.InstallTime = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
            // The entry's Version field holds the product name, paired with the file names copied
            // for that product.
            Logger.Logs.Add(new LogData() { Version = product.Name, Files = files });

            return true;
        }

        /// <summary>
        /// Recursively mirrors sourceFolder into destinationFolder. It deletes any existing
        /// destination first, so files left by an earlier install of the same version are removed.
        /// </summary>
        private void Install(string sourceFolder, string destinationFolder, ref List<string> files)
        {
            if (Directory.Exists(destinationFolder))
            {
                Directory.Delete(destinationFolder, true);
            }
            Directory.CreateDirectory(destinationFolder);

            // Files at this level are copied before subfolders are visited. File.Copy throws if a
            // target exists, but every folder here has just been recreated empty.
            string[] sourceFiles = Directory.GetFiles(sourceFolder);
            foreach (string file in sourceFiles)
            {
                string name = Path.GetFileName(file);
                string destFile = Path.Combine(destinationFolder, name);
                File.Copy(file, destFile);
                // Only the bare file name is recorded, and each one is inserted at the front, so
                // the list ends up in reverse copy order.
                files.Insert(0, name);

                FileCopied?.Invoke();
            }

            string[] sourceFolders = Directory.GetDirectories(sourceFolder);
            foreach (string folder in sourceFolders)
            {
                string name = Path.GetFileName(folder);
                string destFolder = Path.Combine(destinationFolder, name);

                Install(folder, destFolder, ref files);
            }
        }
    }
}
