/*
 * Selection filter that lets the user pick only ducts belonging to a mechanical system of one
 * chosen DuctSystemType. References such as faces or edges are always rejected, so only whole
 * elements are selectable.
 */
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace Zaltafen.Obrobex.Verso.vzTests.ISelectionFilters
{
    public class VersoMechanicalSystemSelectionFilter : ISelectionFilter
    {
        /// <summary>
        /// Must be set before the filter is passed to a pick call, because AllowElement compares
        /// each duct's system type against it.
        /// </summary>
        public DuctSystemType SystemType2Select;
        public bool AllowElement(Element element)
        {
            Duct duct = element as Duct;
            if (duct != null)
            {
                if (duct.MEPSystem != null)
                {
                    MechanicalSystem mSystem = duct.MEPSystem as MechanicalSystem;
                    if (mSystem != null)
                    {
                        //Do not list systems of other disciplines (like ‘Undefined’ or ‘Other’)
                        if (mSystem.SystemType == SystemType2Select)
                        {
                            return true;
                        }
                    }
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
