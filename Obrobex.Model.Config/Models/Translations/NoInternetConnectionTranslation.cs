/*
 * Holds the three texts of the no-internet window, read once from the "NoInternetConnectionWindow"
 * section, which can trigger the lazy translation load.
 */
namespace Obrobex.Model.Config.Models.Translations
{
    public class NoInternetConnectionTranslation
    {
        public string TextblockDescription { get; set; }
        public string NotificationNoInternetTitle { get; set; }
        public string NotificationNoInternet { get; set; }
        public NoInternetConnectionTranslation()
        {
            TextblockDescription = LocalApplicationDataKV.Translation.GetItem("NoInternetConnectionWindow", "TextblockDescription");
            NotificationNoInternetTitle = LocalApplicationDataKV.Translation.GetItem("NoInternetConnectionWindow", "NotificationNoInternetTitle");
            NotificationNoInternet = LocalApplicationDataKV.Translation.GetItem("NoInternetConnectionWindow", "NotificationNoInternet");
        }
    }
}
