/*
 * Holds one translated text, identified by its code within a form.
 */
namespace IXVITOR.Settings.Models.Translations
{
    public class Item
    {
        public string Code { get; set; }
        public string Value { get; set; }
    }
}
