/*
 * Writes an ApplicationSettings holding only a selected and a default culture to the settings file
 * in the Verso Revit Bin folder, reloads it through LocalApplicationDataKV.UpdateSettings, then
 * checks the values read back and the translations looked up for that culture. Each test writes
 * the file before it reads, so the tests do not depend on their order.
 */
using System;
using System.IO;
using IXVITOR.Common;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models.Application;
using Xunit;

namespace Core.Tests
{
    public class SettingsTests
    {
        private static void WriteSettings(string selectedCulture, string defaultCulture)
        {
            var settings = new ApplicationSettings
            {
                LanguageSettings = new LanguageSettings
                {
                    SelectedLanguage = new Language { CultureCode = selectedCulture },
                    DefaultLanguage = new Language { CultureCode = defaultCulture },
                },
            };
            File.WriteAllText(LocalApplicationDataKV.GetFilePathVersoRevit("Bin", "ApplicationSettings.xml"), UtilitiesIXVITOR.SerializeXml(settings));
            // Reloads, so Settings and Translation reflect the file just written.
            LocalApplicationDataKV.UpdateSettings();
        }

        [Fact]
        public void SettingsFileIsWrittenAndReadBack()
        {
            WriteSettings("cs-CZ", "en-US");
            Assert.Equal("cs-CZ", LocalApplicationDataKV.Settings.LanguageSettings.SelectedLanguage.CultureCode);
        }

        [Fact]
        public void TranslationIsLookedUpFromTheLanguageFile()
        {
            WriteSettings("en", "en");
            Assert.Equal("Cancel", LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", "SettingsButtonCancel"));
            // The third argument is returned for an item the language file does not hold.
            Assert.Equal("fallback", LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", "NoSuchItem", "fallback"));
            var common = new Obrobex.Model.Config.Models.Translations.CommonTranslation();
            // The message is split over two items that read as one sentence when joined by a
            // space.
            Assert.Equal("The air flow of the system could not be read.", common.NotificationFlowNotRead1 + " " + common.NotificationFlowNotRead2);
        }

        [Fact]
        public void TranslationFallsBackToTheDefaultLanguageAndFailsWithoutSettings()
        {
            WriteSettings("de", "en");
            // With de selected, the item must still be found in English, the default culture.
            Assert.Equal("Cancel", LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", "SettingsButtonCancel"));
            File.Delete(LocalApplicationDataKV.SettingsFile);
            LocalApplicationDataKV.UpdateSettings();
            // Once the settings file is deleted and reloaded, reading Translation must throw a
            // plain Exception.
            Assert.Throws<Exception>(() => LocalApplicationDataKV.Translation);
        }
    }
}
