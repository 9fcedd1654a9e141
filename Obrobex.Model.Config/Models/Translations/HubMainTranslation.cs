/*
 * Holds the four texts of the main hub window, one per hub area, read in the constructor from the
 * "ObrobexVersoHubMainWindow" section.
 */
namespace Obrobex.Model.Config.Models.Translations
{
    public class HubMainTranslation
    {
        /// <summary>
        /// Upper-case names are used verbatim as lookup keys.
        /// </summary>
        public string HUBBOM { get; set; }
        public string HUBBIMLibrary { get; set; }
        public string HUBHistory { get; set; }
        public string HUBSupport { get; set; }

        /// <summary>
        /// Keys come from "ObrobexVersoHubMainWindow" and match the property names.
        /// </summary>
        public HubMainTranslation()
        {
            HUBBOM = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubMainWindow", "HUBBOM");
            HUBBIMLibrary = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubMainWindow", "HUBBIMLibrary");
            HUBHistory = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubMainWindow", "HUBHistory");
            HUBSupport = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubMainWindow", "HUBSupport");
        }
    }
}
