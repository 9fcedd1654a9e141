/*
 * Builds a SketchPlane in a document from a stored normal and origin. The caller gets null instead
 * of an exception when anything fails.
 */
#region Using Directives 

using System;


using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Zaltafen.Revit.DB;

#endregion 

namespace Obrobex.Model.Revit.DB
{
    class SketchPlaneR
    {
        public static SketchPlane Create(UIApplication revit, Autodesk.Revit.DB.Document document, PlaneXml planeXml)
        {
            try
            {
                XYZ normal = planeXml.Normal.ToXyz(document);
                XYZ origin = planeXml.Origin.ToXyz(document);
                Plane plane = PlaneZaltafen.NewPlane(revit.Application, normal, origin);
                // A null plane is turned into an exception so that it reaches the same catch as
                // every other failure.
                if (plane == null)
                {
                    throw new System.Exception("Create the geometry plane failed.");
                }
                SketchPlane sketchPlane = SketchPlane.Create(document, plane);
                if (sketchPlane == null)
                {
                    throw new System.Exception("Create the sketch plane failed.");
                }
                return sketchPlane;
            }
            catch (System.Exception)
            {
                // Every exception, including the two thrown above, ends here, so callers must
                // check for null.
                return null;
            }
        }
    }
}
