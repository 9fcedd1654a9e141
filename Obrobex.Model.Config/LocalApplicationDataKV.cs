/*
 * Resolves paths under the user's local application data Verso folder and lazily loads three
 * cached values: application settings, translation texts and the default config. Settings is read
 * from ApplicationSettings.xml on first use; Translation needs Settings to pick the language
 * folder, so its first get loads Settings too. The backing fields stay set until UpdateSettings
 * clears settings and translation, and the next get reloads them. Every path helper creates its
 * folder when missing and can delete an existing file before returning the path. None of the
 * cached values is locked while it loads.
 */
using IXVITOR.Settings.Models.Translations;
using Obrobex.Model.Config.Models.Application;
using Obrobex.Model.Config.Models.Config;
using Zaltafen.Common;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;

namespace Obrobex.Model.Config
{
    /// <summary>
    /// Class for Local AppData Verso
    /// </summary>
    public class LocalApplicationDataKV
    {
        /// <summary>
        /// Settings for application file address
        /// </summary>
        public static string SettingsFile => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Verso\\Revit\\Bin\\ApplicationSettings.xml");

        /// <summary>
        /// Folder for biggest program files.
        /// </summary>
        public static string VersoLocation => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Verso\\Revit\\Bin");

        /// <summary>
        /// Directory for executing assembly.
        /// </summary>
        public static string ExecutingAssemblyDirectory => Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

        /// <summary>
        /// Cache behind Settings; null means not loaded yet or cleared by UpdateSettings.
        /// </summary>
        private static ApplicationSettings settings;

        /// <summary>
        /// Application settings for K
        /// </summary>
        public static ApplicationSettings Settings
        {
            // If the file does not yield an ApplicationSettings, the field stays null and every
            // later get tries the file again.
            get
            {
                if (settings != null)
                    return settings;
                SetSettings();
                return settings;
            }
        }
        /// <summary>
        /// Cache behind Translation, filled by SetTranslation and cleared by UpdateSettings.
        /// </summary>
        private static Translation translation;

        /// <summary>
        /// Get Translation of application
        /// </summary>
        public static Translation Translation
        {
            // The first get can throw from SetTranslation when Settings is null, so the
            // translation classes that read this in their constructors fail the same way.
            get
            {
                if (translation != null)
                    return translation;
                SetTranslation();
                return translation;
            }
        }

        /// <summary>
        /// Cache behind ObrobexConfig; UpdateSettings does not clear it, so it keeps its first
        /// value.
        /// </summary>
        private static Models.Config.Config obrobexConfig; 
        public static Models.Config.Config ObrobexConfig
        {
            get
            {
                // When SetDefaults threw, the field is still null here and SetConfig runs again on
                // the next get.
                if (obrobexConfig != null)
                    return obrobexConfig;
                SetConfig();
                return obrobexConfig; 
            }
        }

        /// <summary>
        /// Removes the TMP folder under Verso\Revit with all its contents; any failure is ignored
        /// and the call simply returns.
        /// </summary>
        public static void DeleteTmp()
        {
            try
            {
                // Both arguments are strings, so the folder-and-file overload runs: folder "TMP"
                // and file "" give ...\Verso\Revit\TMP, because Path.Combine with an empty second
                // part returns the first, and that folder is created if missing just before it is
                // deleted.
                string folder = GetFilePathVersoRevit("TMP","");
                if (Directory.Exists(folder)) Directory.Delete(folder,true);
            }catch (Exception) { }
        }

        /// <summary>
        /// Builds ...\Verso\file and returns it whether or not the file exists; only the folder is
        /// created here, never the file.
        /// </summary>
        public static string GetFilePathVerso(string file, bool deleteIfExist = false)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Verso");
            var filePath = Path.Combine(folder, file);
            if (!Directory.Exists(folder))
            {
                UtilitiesZaltafen.CreateFolder(folder);
            }
            // With deleteIfExist the caller gets a path to a file that no longer exists, ready to
            // be written fresh; a file that is in use makes File.Delete throw to the caller.
            if (deleteIfExist && File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            return filePath;
        }

        /// <summary>
        /// Same steps as GetFilePathVerso, one level deeper in ...\Verso\Revit.
        /// </summary>
        public static string GetFilePathVersoRevit(string file, bool deleteIfExist = false)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Verso\\Revit");
            var filePath = Path.Combine(folder, file);
            if (!Directory.Exists(folder))
            {
                UtilitiesZaltafen.CreateFolder(folder);
            }
            if (deleteIfExist && File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            return filePath;
        }

        /// <summary>
        /// Same steps again, rooted at ...\Verso\Revit\Config.
        /// </summary>
        public static string GetFilePathVersoRevitConfig(string file, bool deleteIfExist = false)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Verso\\Revit\\Config");
            var filePath = Path.Combine(folder, file);
            if (!Directory.Exists(folder))
            {
                UtilitiesZaltafen.CreateFolder(folder);
            }
            if (deleteIfExist && File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            return filePath;
        }

        /// <summary>
        /// Loads the default config into the cache; an exception from SetDefaults is swallowed and
        /// leaves the previous value in place.
        /// </summary>
        public static void SetConfig()
        {
            try
            {
                obrobexConfig = Models.Config.Config.SetDefaults();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Puts a caller-chosen subfolder between ...\Verso\Revit and the file, e.g. ("TMP",
        /// "a.xml") gives ...\Verso\Revit\TMP\a.xml and creates TMP first if needed.
        /// </summary>
        public static string GetFilePathVersoRevit(string folder, string file, bool deleteIfExist = false)
        {
            var folderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Verso\\Revit", folder);
            var filePath = Path.Combine(folderPath, file);
            if (!Directory.Exists(folderPath))
            {
                UtilitiesZaltafen.CreateFolder(folderPath);
            }
            if (deleteIfExist && File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            return filePath;
        }

        /// <summary>
        /// Forces both caches to reload on their next get, e.g. after the settings file or selected
        /// language changes; ObrobexConfig is left as is.
        /// </summary>
        public static void UpdateSettings()
        {
            settings = null;
            translation = null;
        }
        /// <summary>
        /// The `as` cast turns any result that is not an ApplicationSettings into null, which the
        /// Settings getter treats as not loaded.
        /// </summary>
        private static void SetSettings()
        {
            settings = UtilitiesZaltafen.DeserializeXml(SettingsFile, typeof(ApplicationSettings)) as ApplicationSettings;
        }

        private static void SetTranslation()
        {
            // Reading Settings here triggers its lazy load; a null result fails the pattern and
            // goes to the exception below.
            if (Settings is ApplicationSettings settings)
            {
                string executingAssemblyLocation = Assembly.GetExecutingAssembly().Location;
                string languageFolder = Path.Combine(Path.GetDirectoryName(executingAssemblyLocation) ?? throw new Exception("Assembly location not found."), "Language");
                // For a selected culture code of "de-DE" this is <assembly
                // folder>\Language\de-DE\Translation.xml; the default language resolves the same
                // way with its own code.
                string selectedFilePath = Path.Combine(languageFolder, settings.LanguageSettings.SelectedLanguage.CultureCode, "Translation.xml");
                string defaultFilePath = Path.Combine(languageFolder, settings.LanguageSettings.DefaultLanguage.CultureCode, "Translation.xml");
                // Only the calling thread gets the culture, and an unknown culture code makes the
                // CultureInfo constructor throw before any translation is read.
                Thread.CurrentThread.CurrentCulture = new CultureInfo(settings.LanguageSettings.SelectedLanguage.CultureCode);
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(settings.LanguageSettings.SelectedLanguage.CultureCode);

                // A selected file that is missing or unreadable falls back to the default-language file.
                translation = UtilitiesZaltafen.DeserializeXml(selectedFilePath, typeof(Translation)) as Translation ?? UtilitiesZaltafen.DeserializeXml(defaultFilePath, typeof(Translation)) as Translation;
                // The default-language file is kept alongside as a fallback for single texts.
                translation.DefaultTranslation = UtilitiesZaltafen.DeserializeXml(defaultFilePath, typeof(Translation)) as Translation;

            }
            else
            {
                throw new Exception("Application settings for Obrobex Verso were not found");
            }

        }
    }
}
