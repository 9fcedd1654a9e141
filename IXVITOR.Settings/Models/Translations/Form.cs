/*
 * Groups translation entries under a form name as a list of code/value items.
 */
using System.Collections.Generic;

namespace IXVITOR.Settings.Models.Translations
{
    public class Form
    {
        public string Name { get; set; }
        public List<Item> Items { get; set; }
    }
}
