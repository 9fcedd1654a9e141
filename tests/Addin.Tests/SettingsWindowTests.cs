/*
 * Saves a language through SettingsStore and reads the settings back from the user data folder,
 * checking that the saved culture and the menu's translations follow it and that a save with no
 * language keeps the current one.
 */
using System.Linq;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models.Application;
using Obrobex.Model.Config.Models.Translations;
using Obrobex.Revit.Addin.Settings;
using Xunit;

namespace Addin.Tests
{
    [Collection("user data")]
    public class SettingsWindowTests
    {
        // The Settings window lists the supported languages and saves the chosen one through SettingsStore.
        [Fact]
        public void SaveWritesTheChosenLanguage_AndSavingWithNoneChosenKeepsIt()
        {
            UserData.Install();
            ApplicationSettings settings = LocalApplicationDataKV.Settings;
            SettingsStore.SetNativeNames(settings.LanguageSettings);
            // Single fails the test unless the shipped settings list exactly one language with
            // culture code ru.
            Language russian = settings.LanguageSettings.SupportedLanguages.Single(l => l.CultureCode == "ru");

            SettingsStore.Save(settings, russian);
            Assert.Equal("ru", LocalApplicationDataKV.Settings.LanguageSettings.SelectedLanguage.CultureCode);
            Assert.Equal("Настройки", new RevitMenuTranslation().pdbObrobexSettings);

            SettingsStore.Save(LocalApplicationDataKV.Settings, null);
            Assert.Equal("ru", LocalApplicationDataKV.Settings.LanguageSettings.SelectedLanguage.CultureCode);
        }
    }
}
