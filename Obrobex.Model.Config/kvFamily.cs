/*
 * Family record with a name, a category and a list of symbols, which is null until assigned.
 */
using System.Collections.Generic;

namespace Obrobex.Model.Config
{
    public class kvFamily
    {
        public List<kvSymbol> Symbols;
        public string Category;
        public string Name;
    }
}
