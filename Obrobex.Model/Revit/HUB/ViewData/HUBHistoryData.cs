/*
 * Holds one read-only history row for a view, linking an action type, category, date and
 * family/type to its log entry.
 */
#region Using Directives 

using Obrobex.Model.Log;

#endregion 

namespace Obrobex.Model.Revit.HUB.ViewData
{
    public class HUBHistoryData
    {
        public ActionTypeEnum ActionType { get; internal set; }
        public string Category { get; internal set; }
        public System.DateTime Date { get; internal set; }
        public string FamilyAndType { get; internal set; }
        public History LogHistory { get; internal set; }
    } 
}
