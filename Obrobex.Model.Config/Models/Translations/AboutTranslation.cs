/*
 * Collects the texts for the About window from the "ObrobexVersoAboutWindow" section of the loaded
 * translation. The constructor reads LocalApplicationDataKV.Translation for each property, so the
 * first instance created triggers the lazy load of settings and translation files.
 */
namespace Obrobex.Model.Config.Models.Translations
{
    public class AboutTranslation
    {
        public string TextblockTitle { get; set; }
        public string CloseButtonText { get; set; }
        public string RunVersion { get; set; }
        public string RunVersionName { get; set; }
        public string TextblockCooperation { get; set; }
        public string AboutCopyright { get; set; }
        public string AboutLicenceButton { get; set; }
        public string AboutHelpButton { get; set; }
        public AboutTranslation()
        {
            TextblockTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoAboutWindow", "textblockTitle");
            // The key differs from the property name, so renaming either side leaves the other
            // unchanged.
            CloseButtonText = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoAboutWindow", "PCWMainButtonCancel");
            RunVersion = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoAboutWindow", "runVersion");
            RunVersionName = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoAboutWindow", "runVersionName");
            TextblockCooperation = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoAboutWindow", "textblockCooperation");
            AboutCopyright = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoAboutWindow", "AboutCopyright");
            // This is the only lookup in these translation classes that passes a third argument,
            // "Licence".
            AboutLicenceButton = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoAboutWindow", "AboutLicenceButton","Licence");
            AboutHelpButton = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoAboutWindow", "AboutHelpButton");
        }
    }
}
