/*
 * Turns CurveXml records into Revit lines and arcs, and back. ToCurve picks the builder from Type
 * and returns null for any other type. GetItem does the reverse for lines and bound arcs only.
 * Lengths pass through the Length conversion and arc angles through the Angle conversion in both
 * directions.
 */
using Autodesk.Revit.DB;
using Zaltafen.Revit.DB;
using System;

namespace Obrobex.Model
{
    public static class CurveXmlR
    {
        public static Line CreateBoundLine(CurveXml item, Document document)
        {
            XYZ p0 = XYZXmlR.ToXyz(item.Point0, document);
            XYZ p1 = XYZXmlR.ToXyz(item.Point1, document);
            // Line.CreateBound throws when the two points are too close together.
            return Line.CreateBound(p0, p1);
        }

        public static Arc CreateArc(CurveXml item, Document document)
        {
            // The plane comes from the stored normal and center. Arc.Create measures the start and
            // end angles from that plane's X axis, in radians after conversion, and the end must
            // exceed the start.
            Plane p = PlaneXmlR.CreateNewPlane(item.Normal, item.Center, document);
            double radius = UnitZaltafen.ConvertToAPI(item.Radius, document, SpecTypeId.Length);
            double endParameter0 = UnitZaltafen.ConvertToAPI(item.EndParameter0, document, SpecTypeId.Angle);
            double endParameter1 = UnitZaltafen.ConvertToAPI(item.EndParameter1, document, SpecTypeId.Angle);
            return Arc.Create(p, radius, endParameter0, endParameter1);
        }

        public static CurveXml GetItem(Curve curve, Document document)
        {
            CurveXml item = new CurveXml();
            if (curve is Line line)
            {
                item.Type = "Line";
                item.Point0 = XYZXmlR.ToXml(line.GetEndPoint(0), document);
                item.Point1 = XYZXmlR.ToXml(line.GetEndPoint(1), document);
                return item;
            }
            else
            {
                // Unbound arcs, such as full circles, and any other kind of curve fall through to
                // null.
                if (curve is Arc arc && arc.IsBound)
                {
                    item.Type = "Arc";
                    item.Center = XYZXmlR.ToXml(arc.Center, document);
                    item.Normal = XYZXmlR.ToXml(arc.Normal, document);
                    item.Radius = UnitZaltafen.ConvertFromAPI(document, SpecTypeId.Length, arc.Radius);
                    item.EndParameter0 = UnitZaltafen.ConvertFromAPI(document, SpecTypeId.Angle, arc.GetEndParameter(0));
                    item.EndParameter1 = UnitZaltafen.ConvertFromAPI(document, SpecTypeId.Angle, arc.GetEndParameter(1));
                    return item;
                }
            }
            return null;
        }

        public static Curve ToCurve(this CurveXml item, Document document)
        {
            switch (item.Type)
            {
                case "Line":
                    return CreateBoundLine(item, document);

                case "Arc":
                    return CreateArc(item, document);

                default:
                    return null;
            }
        }
    }
}
