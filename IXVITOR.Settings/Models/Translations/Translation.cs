/*
 * Holds one language's texts as named forms of coded items and looks up a text by form name and
 * item code. The lookup tries this translation first, then the attached default translation, then
 * the caller's fallback value. The default is excluded from XML serialization, so it has to be
 * assigned after loading.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace IXVITOR.Settings.Models.Translations
{
    public class Translation
    {
        public String Language { get; set; }
        public String LanguageDescription { get; set; }

        public List<Form> Forms { get; set; }

        [XmlIgnore]
        public Translation DefaultTranslation { get; set; }

        public string GetItem(string formName, string itemCode, string defaultValue = null)
        {
            // SingleOrDefault throws if two forms share a name, and the same holds for duplicate
            // item codes below.
            var form = Forms.Where(x => x.Name == formName).SingleOrDefault();
            if (form != null)
            {
                var item = form.Items.Where(x => x.Code == itemCode).SingleOrDefault();
                if (item != null)
                {
                    return item.Value;
                }
            }

            // Reached only when the form or item is absent here; a found item whose Value is null
            // still returns null without falling back.
            if (DefaultTranslation != null)
            {
                // try to get item from default translation
                var formDefault = DefaultTranslation.Forms.Where(x => x.Name == formName).SingleOrDefault();
                if (formDefault != null)
                {
                    var itemDefault = formDefault.Items.Where(x => x.Code == itemCode).SingleOrDefault();
                    if (itemDefault != null)
                    {
                        return itemDefault.Value;
                    }
                }
            }

            // there's no translation and no default translation
            return defaultValue;
        }
    }
}
