using System.IO;
using IXVITOR.Common;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models.Application;
using Xunit;

namespace Core.Tests
{
    [Collection("settings")]
    public class TranslationTests
    {
        [Fact]
        public void TranslationIsLookedUpFromTheLanguageFile()
        {
            var settings = new ApplicationSettings
            {
                LanguageSettings = new LanguageSettings
                {
                    SelectedLanguage = new Language { CultureCode = "en" },
                    DefaultLanguage = new Language { CultureCode = "en" },
                },
            };
            File.WriteAllText(LocalApplicationDataKV.GetFilePathVersoRevit("Bin", "ApplicationSettings.xml"), UtilitiesIXVITOR.SerializeXml(settings));
            LocalApplicationDataKV.UpdateSettings();
            Assert.Equal("Settings button cancel", LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", "SettingsButtonCancel"));
            Assert.Equal("fallback", LocalApplicationDataKV.Translation.GetItem("ObrobexVersoSettingsWindow", "NoSuchItem", "fallback"));
        }
    }
}
