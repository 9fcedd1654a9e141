/*
 * Creates a solid or void extrusion in a family document from an XML element's profile loops,
 * sketch plane and IsSolid flag.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;

namespace Obrobex.Model.Revit.DB
{
    public class ExtrusionR
    {
        public static Extrusion CreateExtrusion(ExternalCommandData commandData, Document document, ElementXml element)
        {
            UIApplication application = commandData.Application;

            Extrusion extrusion = null;

            // The profile and sketch plane are built before the try, so errors in them are not
            // wrapped.
            CurveArrArray caa = CurveArrArrayR.ToCurveArrArray(element.Profile, document);
            SketchPlane sketch = SketchPlaneR.Create(application, document, element.Plane);
            try
            {
                bool isSolid = ElementXmlR.GetBooleanProperty(element, "IsSolid");
                // The extrusion runs from the sketch plane to an end offset of 1 in internal
                // units.
                extrusion = document.FamilyCreate.NewExtrusion(isSolid, caa, sketch, 1);
            }
            catch (Exception ex)
            {
                // Any creation error is rethrown with a fixed message, and the original is kept as
                // the inner exception.
                throw new Exception("Create new Extrusion failed.", ex);
            }
            if (extrusion == null)
            {
                throw new Exception("Create new Extrusion failed.");
            }
            return extrusion;
        }
    }
}
