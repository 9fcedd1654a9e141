using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using IXVITOR.Common;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models.Application;
using Obrobex.Model.Config.Models.Translations;
using Xunit;
using Zaltafen.Obrobex.Verso;

namespace Addin.Tests
{
    // The tests share the user's local application data, so they must not run in parallel.
    [Collection("user data")]
    public class StartUpTests
    {
        public StartUpTests()
        {
            UserData.Install();
        }

        // Revit starts the add-in as the host example does; under Mono AddMenu then fails on WPF's BitmapImage,
        // after the language has been applied.
        private static void StartRevit(LanguageType language)
        {
            var application = new UIControlledApplication(new ControlledApplication(new Application(language)));
            try { new StartUp().OnStartup(application); }
            catch (TypeLoadException) { }
        }

        [Fact]
        public void StartInRussianRevit_SelectsRussianOnce_AndTheMenuIsTranslated()
        {
            StartRevit(LanguageType.Russian);

            LocalApplicationDataKV.UpdateSettings();
            ApplicationSettings saved = LocalApplicationDataKV.Settings;
            Assert.Equal("ru", saved.LanguageSettings.SelectedLanguage.CultureCode);
            Assert.False(saved.LanguageSettings.UpdateSelectedLanguage);
            Assert.Equal("Настройки", new RevitMenuTranslation().pdbObrobexSettings);
        }

        [Theory]
        // a language the add-in has no translation for keeps the selected one
        [InlineData(LanguageType.German, true, "ru", "ru")]
        [InlineData(LanguageType.English_GB, true, "ru", "en")]
        // once applied (or chosen in Settings) the selection stays
        [InlineData(LanguageType.Russian, false, "en", "en")]
        public void StartUp_AppliesRevitLanguageOnlyWhileAskedTo(LanguageType language, bool update, string selected, string expected)
        {
            ApplicationSettings settings = LocalApplicationDataKV.Settings;
            settings.LanguageSettings.UpdateSelectedLanguage = update;
            settings.LanguageSettings.SelectedLanguage.CultureCode = selected;
            File.WriteAllText(LocalApplicationDataKV.SettingsFile, UtilitiesIXVITOR.SerializeXml(settings));
            LocalApplicationDataKV.UpdateSettings();

            StartRevit(language);

            LocalApplicationDataKV.UpdateSettings();
            Assert.Equal(expected, LocalApplicationDataKV.Settings.LanguageSettings.SelectedLanguage.CultureCode);
            Assert.False(LocalApplicationDataKV.Settings.LanguageSettings.UpdateSelectedLanguage);
        }
    }
}
