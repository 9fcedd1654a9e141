/*
 * Selection filter that accepts only family instances in the Mechanical Equipment category
 * carrying all four parameters named System 1 to System 4. The parameters are looked up through
 * ParameterZaltafen.GetParameter with BuiltInParameter.INVALID, and the first one missing rejects
 * the element. References are never selectable.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Zaltafen.Revit.DB;

namespace Zaltafen.Obrobex.Verso.vzTests.ISelectionFilters
{
    public class VersoUpdateSelectionFilter : ISelectionFilter
    {
        public bool AllowElement(Element element)
        {
            FamilyInstance FI = element as FamilyInstance;
            if (FI != null)
            {
                // The category is matched by comparing its integer id with the built-in Mechanical
                // Equipment value.
                if (FI.Category.Id.IntegerValue == (int)BuiltInCategory.OST_MechanicalEquipment)
                {
                    if (ParameterZaltafen.GetParameter(element, BuiltInParameter.INVALID, "System 1") == null) return false;
                    if (ParameterZaltafen.GetParameter(element, BuiltInParameter.INVALID, "System 2") == null) return false;
                    if (ParameterZaltafen.GetParameter(element, BuiltInParameter.INVALID, "System 3") == null) return false;
                    if (ParameterZaltafen.GetParameter(element, BuiltInParameter.INVALID, "System 4") == null) return false;
                    
                    return true;
                }
            }
            return false;
        }

        public bool AllowReference(Reference refer, XYZ point)
        {
            return false;
        }
    }
}
