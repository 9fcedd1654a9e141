using System;
using System.IO;
using IXVITOR.Common;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models.Application;
using Xunit;

namespace Core.Tests
{
    [Collection("settings")]
    public class SettingsTests
    {
        [Fact]
        public void SettingsFileIsWrittenAndReadBack()
        {
            var settings = new ApplicationSettings
            {
                LanguageSettings = new LanguageSettings
                {
                    SelectedLanguage = new Language { CultureCode = "cs-CZ" },
                    DefaultLanguage = new Language { CultureCode = "en-US" },
                },
            };
            File.WriteAllText(LocalApplicationDataKV.GetFilePathVersoRevit("Bin", "ApplicationSettings.xml"), UtilitiesIXVITOR.SerializeXml(settings));
            LocalApplicationDataKV.UpdateSettings();
            Assert.Equal("cs-CZ", LocalApplicationDataKV.Settings.LanguageSettings.SelectedLanguage.CultureCode);
        }
    }
}
