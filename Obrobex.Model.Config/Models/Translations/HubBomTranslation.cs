/*
 * Holds the bill-of-materials window texts: title, the generate and quote buttons, and the grid
 * column headers. Each property is filled once in the constructor from the
 * "ObrobexVersoHubBomWindow" section, which first loads the translation through
 * LocalApplicationDataKV if it is not cached yet.
 */
namespace Obrobex.Model.Config.Models.Translations
{
    public class HubBomTranslation
    {
        public string TextblockTitle { get; set; }
        public string ButtonGenerateBom { get; set; }
        /// <summary>
        /// Lower-case property and key, unlike the others; the lookup key is "btFreeQuote" exactly.
        /// </summary>
        public string btFreeQuote { get; set; }
        public string GridcolumnModel { get; set; }
        public string GridcolumnDescription { get; set; }
        public string GridcolumnUnits { get; set; }
        /// <summary>
        /// Quantity, price per unit and price headers are plain texts; no number formatting happens
        /// here.
        /// </summary>
        public string GridcolumnQTY { get; set; }
        public string GridcolumnPricePU { get; set; }
        public string GridcolumnPrice { get; set; }
        /// <summary>
        /// Keys come from the "ObrobexVersoHubBomWindow" section; renaming a property does not
        /// change the key it reads.
        /// </summary>
        public HubBomTranslation()
        {
            TextblockTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBomWindow", "TextblockTitle");
            ButtonGenerateBom = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBomWindow", "ButtonGenerateBom");
            btFreeQuote = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBomWindow", "btFreeQuote");
            GridcolumnModel = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBomWindow", "GridcolumnModel");
            GridcolumnDescription = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBomWindow", "GridcolumnDescription");
            GridcolumnUnits = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBomWindow", "GridcolumnUnits");
            GridcolumnQTY = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBomWindow", "GridcolumnQTY");
            GridcolumnPricePU = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBomWindow", "GridcolumnPricePU");
            GridcolumnPrice = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBomWindow", "GridcolumnPrice");
        }
    }
}
