/*
 * Gathers notification texts and a loading label used across several windows, all from the
 * "CommonTranslations" section. Each property is filled in the constructor by a lookup whose key
 * equals the property name, so the section in Translation.xml must contain every one of these
 * keys. The first instance created can trigger loading of settings and translation files through
 * LocalApplicationDataKV.Translation, and a failure there makes construction throw. Values are
 * read once at construction; later language changes need a new instance after UpdateSettings.
 */
namespace Obrobex.Model.Config.Models.Translations
{
    public class CommonTranslation
    {
        /// <summary>
        /// Each ...Title property has a matching message property read from the key of the same
        /// name without the Title suffix.
        /// </summary>
        public string NotificationVersoNotRespondingTitle { get; set; }

        public string NotificationVersoNotResponding { get; set; }
        public string NotificationOperationCanceledTitle { get; set; }

        public string NotificationOperationCanceled { get; set; }
        public string NotificationOperationSuccessful { get; set; }
        public string NotificationOperationSuccessfulTitle { get; set; }
        public string NotificationFamilyProject { get; set; }
        /// <summary>
        /// Texts split into numbered parts, 1 to 3 here, are stored separately; the code keeps each
        /// part as its own key and does not join them.
        /// </summary>
        public string NotificationFamilyExists1 { get; set; }
        public string NotificationFamilyExists2 { get; set; }
        public string NotificationFamilyExists3 { get; set; }
        public string NotificationVersoNotFoundTitle { get; set; }

        public string NotificationVersoNotFound { get; set; }
        public string NotificationIncompatibleVersionTitle { get; set; }

        public string NotificationIncompatibleVersion { get; set; }
        public string NotificationPressureNotReadTitle { get; set; }

        /// <summary>
        /// Pressure, flow and generic "not read" messages each come as a title plus two parts.
        /// </summary>
        public string NotificationPressureNotRead1 { get; set; }
        public string NotificationPressureNotRead2 { get; set; }
        public string NotificationFlowNotReadTitle { get; set; }
        public string NotificationFlowNotRead1 { get; set; }
        public string NotificationFlowNotRead2 { get; set; }
        public string NotificationNotReadTitle { get; set; }
        public string NotificationNotRead1 { get; set; }
        public string NotificationNotRead2 { get; set; }

        /// <summary>
        /// The only non-notification text in this class.
        /// </summary>
        public string TextBlockLoading { get; set; }

        /// <summary>
        /// Lines are assigned in a different order from the declarations; each property is
        /// independent, so the order has no effect.
        /// </summary>
        public CommonTranslation()
        {
            NotificationVersoNotRespondingTitle = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationVersoNotRespondingTitle");
            NotificationVersoNotResponding = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationVersoNotResponding");

            NotificationOperationCanceledTitle = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationOperationCanceledTitle");
            NotificationOperationCanceled = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationOperationCanceled");
            NotificationOperationSuccessfulTitle = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationOperationSuccessfulTitle");
            NotificationOperationSuccessful = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationOperationSuccessful");
            NotificationFamilyProject = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationFamilyProject");
            NotificationFamilyExists1 = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationFamilyExists1");
            NotificationFamilyExists2 = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationFamilyExists2");
            NotificationFamilyExists3 = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationFamilyExists3");
            NotificationVersoNotFoundTitle = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationVersoNotFoundTitle");
            NotificationVersoNotFound = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationVersoNotFound");
            NotificationIncompatibleVersionTitle = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationIncompatibleVersionTitle");
            NotificationIncompatibleVersion = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationIncompatibleVersion");

            // The generic "not read" keys are read before the pressure and flow ones, but none
            // depends on another.
            NotificationNotReadTitle = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationNotReadTitle");
            NotificationNotRead1 = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationNotRead1");
            NotificationNotRead2 = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationNotRead2");
            NotificationPressureNotReadTitle = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationPressureNotReadTitle");
            NotificationPressureNotRead1 = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationPressureNotRead1");
            NotificationPressureNotRead2 = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationPressureNotRead2");
            NotificationFlowNotReadTitle= LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationFlowNotReadTitle");
            NotificationFlowNotRead1= LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationFlowNotRead1");
            NotificationFlowNotRead2 = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "NotificationFlowNotRead2");

            TextBlockLoading = LocalApplicationDataKV.Translation.GetItem("CommonTranslations", "TextBlockLoading");
        }
    }
}
