using IXVITOR.Common;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models.Application;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Obrobex.Revit.Addin.Settings
{
    /// <summary>
    /// The settings window's steps that need no WPF type.
    /// </summary>
    public static class SettingsStore
    {
        /// <summary>
        /// NativeName is not kept in the XML, so it is set again from each culture code.
        /// </summary>
        public static void SetNativeNames(LanguageSettings languages)
        {
            foreach (Language language in languages.SupportedLanguages ?? new List<Language>())
            {
                language.NativeName = new CultureInfo(language.CultureCode).NativeName;
            }
        }

        /// <summary>
        /// Makes the chosen language the selected one and writes the settings the way StartUp.ApplyRevitLanguage
        /// does; with no language chosen the selection stays as it is.
        /// </summary>
        public static void Save(ApplicationSettings settings, Language selected)
        {
            if (selected != null)
            {
                settings.LanguageSettings.SelectedLanguage = selected;
            }
            string xmlSerialized = UtilitiesIXVITOR.SerializeXml(settings);
            File.WriteAllText(LocalApplicationDataKV.SettingsFile, xmlSerialized);
            LocalApplicationDataKV.UpdateSettings();
        }
    }
}
