/*
 * Loads the checker settings for an install or uninstall run and derives the add-in's destination
 * paths for its uninstaller, images, data, settings and logs from them. The constructor calls
 * SetCheckerSettings. When installing, it reads the settings file from the Data folder beside the
 * running assembly. When uninstalling, it reads it from the path stored in the uninstall registry
 * entry's CheckerSettingsLocation value. The destination paths read the CheckerSettings property,
 * so they throw until settings are loaded; the static source paths depend only on the assembly's
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using IXVITOR.Common.Utilities;
using IXVITOR.Installer.Common.Config.RegistryInfo;
using IXVITOR.Installer.Common.Enums;
using IXVITOR.Installer.Common.Models.Checkers;
using IXVITOR.Installer.Common.Utilities;

namespace IXVITOR.Installer.Common.Config
{
    public class InstallerLocalData
    {
        private static string ApplicationSettingsName => "ApplicationSettings.xml";
        private static string CheckerSettingsName => "CheckerSettings.xml";

        private CheckerSettings checkerSettings;
        public CheckerSettings CheckerSettings
        {
            get
            {
                // Throws instead of returning null, so a destination path read before settings are
                // loaded fails here with this message.
                checkerSettings = checkerSettings ?? throw new Exception("Checker Settings were not set. ");
                return checkerSettings;
            }
            private set => checkerSettings = value;
        }

        /// <summary>
        /// Root of the destination tree: every path below except the log folder builds on it, so
        /// changing the metadata's environment or directory moves them all.
        /// </summary>
        public string AddinDestinationFolder => DirectoryHelper.DestinationFolderBuilder(CheckerSettings.RevitCheckerMetaData.AddinDestinationEnvironment, CheckerSettings.RevitCheckerMetaData.AddinDestinationDirectory, false);
        public string UninstallDestinationFolder => Path.Combine(AddinDestinationFolder, "Uninstall");
        public string ImagesDestinationFolder => Path.Combine(UninstallDestinationFolder, "Img");
        public string UninstallDestinationFile => Path.Combine(UninstallDestinationFolder, "IXVITOR.Uninstaller.Wpf.exe");
        public string DataDestinationFolder => Path.Combine(UninstallDestinationFolder, "Data");
        public string CheckerDestinationFile => Path.Combine(DataDestinationFolder, CheckerSettingsName);
        public string ApplicationSettingsDestinationFile => Path.Combine(AddinDestinationFolder, ApplicationSettingsName);
        /// <summary>
        /// Uses the local application data folder as the environment instead of the add-in's own;
        /// for a directory value "X" the subpath passed is "X\Log".
        /// </summary>
        public string LoggerDestinationFolder => DirectoryHelper.DestinationFolderBuilder((int)Environment.SpecialFolder.LocalApplicationData, Path.Combine(CheckerSettings.RevitCheckerMetaData.AddinDestinationDirectory, "Log"), false);

        #region Mapping Constants

        public static string UninstallSourceFolder => Path.Combine(Constants.SourceFolder, "Uninstall");
        public static string ImagesSourceFolder => Path.Combine(Constants.SourceFolder, "Img", "Icons");
        public static string DataSourceFolder => Path.Combine(Constants.SourceFolder, "Data");
        public static string ApplicationSettingsSourceFile => Path.Combine(Constants.SourceFolder, "InstallData", ApplicationSettingsName);
        /// <summary>
        /// These three document paths include a fixed 2020 runtime folder under InstallData.
        /// </summary>
        public static string EulaSourceFile => Path.Combine(Constants.SourceFolder, "InstallData\\2020\\Runtime\\Docs\\Licence\\Eula.rtf");
        public static string ReleaseNotesSourceFile => Path.Combine(Constants.SourceFolder, "InstallData\\2020\\Runtime\\Docs\\ReleaseNotes\\Release_Notes.rtf");
        public static string HelpSourceFile => Path.Combine(Constants.SourceFolder, "InstallData\\2020\\Runtime\\Docs\\Help\\index.html");

        #endregion
        public InstallerLocalData(WizardType wizardType)
        {
            SetCheckerSettings(wizardType);
        }

        public void SetCheckerSettings(WizardType wizardType)
        {
            // Any wizard type other than Installer or Uninstaller, such as Undefined, leaves the
            // property unset.
            CheckerSettings checkerSettings = new CheckerSettings();

            if (wizardType == WizardType.Installer)
            {
                string path = Path.Combine(Constants.SourceFolder, "Data", CheckerSettingsName);
                checkerSettings = CheckerSettings.Init(path);
                CheckerSettings = checkerSettings;
            }
            else if (wizardType == WizardType.Uninstaller)
            {
                Dictionary<string, string> keyValuesPair = new Dictionary<string, string>
                { { "CheckerSettingsLocation", "" } };
                string checkerFileLocation = "";
                // Looks up the uninstall entry by display name; the dictionary keys name the
                // values to read.
                Dictionary<string, string> uninstallValuesPair = RegistryHelper.GetUninstallKeyValues(Constants.DisplayName, keyValuesPair);

                if (uninstallValuesPair.Any())
                {
                    checkerFileLocation = uninstallValuesPair[ "CheckerSettingsLocation" ];
                }

                // With no matching entry or an empty value, settings stay unset, and the first
                // read of CheckerSettings or a destination path throws.
                if (!string.IsNullOrEmpty(checkerFileLocation))
                {
                    checkerSettings = CheckerSettings.Init(checkerFileLocation);
                    CheckerSettings = checkerSettings;
                }
            }
        }
    }
}
