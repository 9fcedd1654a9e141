/*
 * Builds a family revolution from an ElementXml record. Profile loops become a CurveArrArray. The
 * two angles are converted with ConvertToAPI. The sketch plane comes from SketchPlaneR, and the
 * axis is the bound line through the first two "Axis" points. Because it calls FamilyCreate, the
 * document must be a family document.
 */
#region Using Directives

#region .NET

using System.Linq;

#endregion .NET

#region Business


#endregion Business

#region ThirdParty

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Zaltafen.Revit.DB;

#endregion ThirdParty

#endregion Using Directives

namespace Obrobex.Model.Revit.DB
{
    public class RevolutionR
    {
        public static Revolution Create(Autodesk.Revit.UI.ExternalCommandData commandData, Autodesk.Revit.DB.Document document, ElementXml element)
        {
            bool isSolid = element.GetBooleanProperty("IsSolid");
            CurveArrArray profile = new CurveArrArray();
            // Each inner list of curves becomes one CurveArray loop, in stored order, and loops
            // are appended in stored order too.
            foreach (var loop in element.Profile.Curves)
            {
                CurveArray curveArray = new CurveArray();
                foreach (CurveXml curveElement in loop)
                {
                    Curve curve = curveElement.ToCurve(document);
                    curveArray.Append(curve);
                }
                profile.Append(curveArray);
            }
            double endAngleParam = element.GetDoubleProperty("EndAngle");
            // Both angles pass through ConvertToAPI with SpecTypeId.Angle before Revit receives
            // them.
            double endAngle = endAngleParam.ConvertToAPI(document, SpecTypeId.Angle);
            double startAngleParam = element.GetDoubleProperty("StartAngle");
            double startAngle = startAngleParam.ConvertToAPI(document, SpecTypeId.Angle);
            // SketchPlaneR.Create returns null when either the geometry plane or the sketch plane
            // cannot be built.
            SketchPlane plane = SketchPlaneR.Create(commandData.Application, document, element.Plane);
            var pointXmls = element.GetXyzsProperty("Axis");
            XYZ start = pointXmls[0].ToXyz(document);
            XYZ end = pointXmls[1].ToXyz(document);
            Line axis = Line.CreateBound(start, end);
            return document.FamilyCreate.NewRevolution(isSolid, profile, plane, axis, startAngle, endAngle);
        }
    }
}
