/*
 * Holds view data for a BIM library: a list of criteria strings, and one row per element. Each row
 * carries naming, pricing, quantity, unit and link fields. Its setters are internal, so only this
 * assembly can fill them.
 */
#region Using Directives 

using System.Collections.Generic;

#endregion 

namespace Obrobex.Model.Revit.HUB.ViewData
{
    public class BimLibraryModels
    {
        /// <summary>
        /// A public field rather than a property, left null until something assigns it.
        /// </summary>
        public List<string> Criterias;
    }

    public class HUBBIMLibraryData
    {
        public string Category { get; internal set; }
        public string Description { get; internal set; }
        public Autodesk.Revit.DB.Element Element { get; internal set; }
        public string FamilyAndType { get; internal set; }
        public string Family { get; internal set; }
        public int Id { get; internal set; }
        public string Model { get; internal set; }
        /// <summary>
        /// Price, PricePU and QTY are nullable, so a row can show no value instead of zero.
        /// </summary>
        public double? Price { get; internal set; }
        public double? PricePU { get; internal set; }
        public double? QTY { get; internal set; }
        public string Units { get; internal set; }
        public string Symbol { get; internal set; }
        public string FullUrl { get; internal set; }
        public string URL { get; internal set; }
    }
}
