/*
 * Turns ElementXml records into model lines and model arcs. Each curve gets its own new sketch
 * plane that contains it. The document type picks the creation API: family documents use
 * FamilyCreate and project documents use Create.
 */
#region Using Directives

#region .NET


#endregion .NET

#region Business


#endregion Business

#region ThirdParty

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Zaltafen.Revit;
using Zaltafen.Revit.DB;
using Autodesk.Revit.DB.Electrical;

#endregion ThirdParty

#endregion Using Directives

namespace Obrobex.Model.Revit.DB
{
    public class ModelCurveR
    {
        /// <summary>
        /// Reads the first two entries of "Points" as start and end, so the property needs at least
        /// two points. The result is null when the created curve is not a ModelLine.
        /// </summary>
        public static ModelLine CreateModelLine(Autodesk.Revit.DB.Document document, ElementXml element)
        {
            Autodesk.Revit.ApplicationServices.Application application = document.Application;
            var pointXmls = element.GetXyzsProperty("Points");
            XYZ start = pointXmls[0].ToXyz(document);
            XYZ end = pointXmls[1].ToXyz(document);
            XYZ normal = UtilitiesZaltafenRevit.GetNormal4Line(start, end);
            // The plane passes through the start point, using the normal returned by
            // GetNormal4Line for the two points.
            Plane plane = PlaneZaltafen.NewPlane(document.Application, normal, start);
            SketchPlane sketchPlane = SketchPlane.Create(document, plane);
            Line line = Line.CreateBound(start, end);
            ModelLine modelLine = null;
            if (document.IsFamilyDocument) modelLine = document.FamilyCreate.NewModelCurve(line, sketchPlane) as ModelLine;
            else modelLine = document.Create.NewModelCurve(line, sketchPlane) as ModelLine;
            return modelLine;
        }
        /// <summary>
        /// Only the first curve of the first loop in "Curve" is used, and it must convert to an
        /// Arc, because its Normal and Center are read next.
        /// </summary>
        internal static Element CreateModelArc(Autodesk.Revit.DB.Document document, ElementXml element)
        {
            Autodesk.Revit.ApplicationServices.Application application = document.Application;
            CurveArrArrayXml curveArrArray = element.GetCurveArrArrayProperty("Curve");
            CurveXml curveElement = curveArrArray.Curves[0][0];
            Arc arc = curveElement.ToCurve(document) as Arc;
            // The plane is built from the arc's own normal and center, so the arc lies in its
            // sketch plane.
            Plane plane = PlaneZaltafen.NewPlane(application, arc.Normal, arc.Center);
            SketchPlane sketchPlane = SketchPlane.Create(document, plane);
            ModelArc modelArc = null;
            if (document.IsFamilyDocument) modelArc = document.FamilyCreate.NewModelCurve(arc, sketchPlane) as ModelArc;
            else modelArc = document.Create.NewModelCurve(arc, sketchPlane) as ModelArc;
            return modelArc;
        }
    }
}
