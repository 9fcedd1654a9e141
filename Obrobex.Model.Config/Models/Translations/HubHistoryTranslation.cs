/*
 * Holds the history window texts: title, column headers, a notification title and the errors shown
 * for history problems. Each is read once in the constructor from the
 * "ObrobexVersoHubHistoryWindow" section, which can trigger the lazy translation load.
 */
namespace Obrobex.Model.Config.Models.Translations
{
    public class HubHistoryTranslation
    {
        public string TextblockTitle { get; set; }
        public string GridcolumnCategory { get; set; }
        public string GridcolumnFamilyAndType { get; set; }
        public string GridcolumnActionType { get; set; }
        public string GridcolumnDate { get; set; }
        public string NotificationTitle { get; set; }
        public string ErrorHistory { get; set; }
        public string ErrorNoHistoryItem1 { get; set; }
        /// <summary>
        /// Holds the same kind of lookup result as its neighbours but is typed object, so callers
        /// must cast it or call ToString to use it as text.
        /// </summary>
        public object ErrorNoHistoryItem2 { get; set; }
        /// <summary>
        /// Keys come from the "ObrobexVersoHubHistoryWindow" section.
        /// </summary>
        public HubHistoryTranslation()
        {
            TextblockTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubHistoryWindow", "TextblockTitle");
            GridcolumnCategory = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubHistoryWindow", "GridcolumnCategory");
            GridcolumnFamilyAndType = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubHistoryWindow", "GridcolumnFamilyAndType");
            GridcolumnActionType = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubHistoryWindow", "GridcolumnActionType");
            GridcolumnDate = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubHistoryWindow", "GridcolumnDate");
            NotificationTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubHistoryWindow", "NotificationTitle");
            ErrorHistory = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubHistoryWindow", "ErrorHistory");
            ErrorNoHistoryItem1 = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubHistoryWindow", "ErrorNoHistoryItem1");
            ErrorNoHistoryItem2 = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubHistoryWindow", "ErrorNoHistoryItem2");
        }
    }
}
