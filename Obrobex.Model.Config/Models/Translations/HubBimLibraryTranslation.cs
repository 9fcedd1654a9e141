/*
 * Provides the labels for the BIM library window: its title, one header per grid column, the add
 * button, the search box placeholder and its notification texts. All of them come from the
 * "ObrobexVersoHubBimLibraryWindow" section through LocalApplicationDataKV.Translation, one lookup
 * per property in the constructor. The first use of that property can load settings and
 * translation files, so constructing this class can throw if the application settings are missing.
 * Values are fixed once built; changing language needs UpdateSettings and a new instance.
 */
namespace Obrobex.Model.Config.Models.Translations
{
    public class HubBimLibraryTranslation
    {
        public string TextblockTitle { get; set; }
        /// <summary>
        /// The Gridcolumn properties from here to GridcolumnOptions are column headers whose keys
        /// equal the property names.
        /// </summary>
        public string GridcolumnCategory { get; set; }
        public string GridcolumnModel { get; set; }
        public string GridcolumnSeries { get; set; }
        public string GridcolumnHEType { get; set; }
        public string GridcolumnUnitSize { get; set; }
        public string GridcolumnDescription { get; set; }
        public string GridcolumnCostPerQuantity { get; set; }
        public string GridcolumnCoilType { get; set; }
        public string GridcolumnInspectionSide { get; set; }
        public string GridcolumnAirFilter { get; set; }
        public string GridcolumnControl { get; set; }
        public string GridcolumnExchanger { get; set; }
        public string GridcolumnOptions { get; set; }
        public string ButtonAdd { get; set; }
        /// <summary>
        /// Placeholder text for the grid search box, read once like the other labels.
        /// </summary>
        public string GridSearchPanelNullText { get; set; }
        /// <summary>
        /// Notification title and item-selection error share this section, not the common one.
        /// </summary>
        public string NotificationTitle { get; set; }
        public string ErrorItemSelection { get; set; }
        /// <summary>
        /// NotificationFamilyExists1 and 2 also exist in CommonTranslations with the same key
        /// names; the section argument keeps the two sets apart, and this class has two parts where
        /// the common one has three.
        /// </summary>
        public string NotificationFamilyExistsTitle { get; set; }
        public string NotificationFamilyExists1 { get; set; }
        public string NotificationFamilyExists2 { get; set; }
        /// <summary>
        /// Texts come from the "ObrobexVersoHubBimLibraryWindow" section; each key must match
        /// Translation.xml exactly, including case.
        /// </summary>
        public HubBimLibraryTranslation()
        {
            TextblockTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "TextblockTitle");
            GridcolumnCategory = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridcolumnCategory");
            GridcolumnModel = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridcolumnModel");
            GridcolumnSeries = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridcolumnSeries");
            GridcolumnHEType = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridcolumnHEType");
            GridcolumnUnitSize = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridcolumnUnitSize");
            GridcolumnDescription = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridcolumnDescription");
            GridcolumnCostPerQuantity = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridcolumnCostPerQuantity");
            GridcolumnCoilType = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridcolumnCoilType");
            GridcolumnInspectionSide = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridcolumnInspectionSide");
            GridcolumnAirFilter = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridcolumnAirFilter");
            GridcolumnControl = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridcolumnControl");
            GridcolumnExchanger = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridcolumnExchanger");
            GridcolumnOptions = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridcolumnOptions");
            ButtonAdd = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "ButtonAdd");
            GridSearchPanelNullText = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "GridSearchPanelNullText");
            NotificationTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "NotificationTitle");
            ErrorItemSelection = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "ErrorItemSelection");
            NotificationFamilyExistsTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "NotificationFamilyExistsTitle");

            NotificationFamilyExists1 = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "NotificationFamilyExists1");
            NotificationFamilyExists2 = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubBimLibraryWindow", "NotificationFamilyExists2");
        }
    }
}
