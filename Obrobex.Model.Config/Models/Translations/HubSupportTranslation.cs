/*
 * Holds the support window texts: title and intro, the name, email and subject labels, editor and
 * button texts, the attachment label, and the error and success messages. Each is read once in the
 * constructor from the "ObrobexVersoHubSupportWindow" section through
 * LocalApplicationDataKV.Translation, which loads settings and translation on first access. Key
 * spelling must match Translation.xml, since the key strings are hard-coded per property.
 */
namespace Obrobex.Model.Config.Models.Translations
{
    public class HubSupportTranslation
    {
        public string TextblockTitle { get; set; }
        public string TextblockContactUs { get; set; }
        public string TextblockFillForm { get; set; }
        public string TextblockName { get; set; }
        public string TextblockEmail { get; set; }
        public string TextblockSubject { get; set; }
        public string richEdit { get; set; }
        public string btSendMail { get; set; }
        /// <summary>
        /// btPrivacyPolicy and tbAttachmentFiles also keep their lower-case prefixes in both
        /// property and key.
        /// </summary>
        public string btPrivacyPolicy { get; set; }
        public string tbAttachmentFiles { get; set; }
        public string ErrorFillFields { get; set; }
        public string NotificationTitle { get; set; }
        public string NotificationMessageSent { get; set; }
        /// <summary>
        /// File count and size errors are fixed texts; no limits are stored or checked here.
        /// </summary>
        public string ErrorFileCount { get; set; }
        public string ErrorFileSize { get; set; }
        /// <summary>
        /// Keys come from the "ObrobexVersoHubSupportWindow" section; some keys, such as richEdit
        /// and btSendMail, follow control names, so they must be kept as written.
        /// </summary>
        public HubSupportTranslation()
        {
            TextblockTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "TextblockTitle");
            TextblockContactUs = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "TextblockContactUs");
            TextblockFillForm = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "TextblockFillForm");
            TextblockName = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "TextblockName");
            TextblockEmail = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "TextblockEmail");
            TextblockSubject = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "TextblockSubject");
            richEdit = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "richEdit");
            btSendMail = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "btSendMail");
            btPrivacyPolicy = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "btPrivacyPolicy");
            tbAttachmentFiles = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "tbAttachmentFiles");
            ErrorFillFields = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "ErrorFillFields");
            NotificationTitle = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "NotificationTitle");
            NotificationMessageSent = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "NotificationMessageSent");
            ErrorFileCount = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "ErrorFileCount");
            ErrorFileSize = LocalApplicationDataKV.Translation.GetItem("ObrobexVersoHubSupportWindow", "ErrorFileSize");
        }
    }
}
