using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Zaltafen.Revit
{
    public static class UtilitiesZaltafenRevit
    {
        public static TaskDialogResult TaskDialogShow(string message) => TaskDialog.Show("Verso", message);

        /// <summary>
        /// A normal of a plane holding the line from start to end: world Z made perpendicular to the line
        /// (Z itself for a horizontal line), or X for a vertical line.
        /// </summary>
        public static XYZ GetNormal4Line(XYZ start, XYZ end)
        {
            XYZ direction = (end - start).Normalize();
            XYZ normal = direction.CrossProduct(XYZ.BasisZ).CrossProduct(direction);
            return normal.IsZeroLength() ? XYZ.BasisX : normal.Normalize();
        }
    }
}
