/*
 * Converts between Revit curves and CurveXml records in both directions, handling only lines and
 * bound arcs. GetItem reads a Revit curve into a record, converting points via ToXml and the
 * radius and end angles out of API units. ToCurve dispatches on the record's Type to
 * CreateBoundLine or CreateArc, which convert the values back into API units. Anything else
 * becomes null in either direction.
 */
using Autodesk.Revit.DB;
using Zaltafen.Common;
using System;
using Zaltafen.Revit.DB;

namespace Obrobex.Model
{
    public class CurveXmlR
    {
        /// <summary>
        /// Line.CreateBound throws when the two points are closer than Revit's short-curve
        /// tolerance, for example a zero-length record.
        /// </summary>
        public static Line CreateBoundLine(CurveXml item, Document document)
        {
            XYZ p0 = item.Point0.ToXyz(document);
            XYZ p1 = item.Point1.ToXyz(document);
            return Line.CreateBound(p0,p1);
        }

        public static Arc CreateArc(CurveXml item, Document document)
        {
            // The arc's plane comes from Normal and Center. Arc.Create measures the converted
            // start and end parameters from that plane's X direction, so the plane fixes where
            // angle zero lies.
            Plane plane = item.Normal.CreateNewPlane(item.Center, document);
            double radius = UnitZaltafen.ConvertToAPI(item.Radius, document);
            double p0 = UnitZaltafen.ConvertToAPI(item.EndParameter0, document, UnitType.UT_Angle);
            double p1 = UnitZaltafen.ConvertToAPI(item.EndParameter1, document, UnitType.UT_Angle);

            return Arc.Create(plane, radius, p0, p1);
        }

        public static CurveXml GetItem(Curve curve, Document document)
        {
            CurveXml item = new CurveXml();
            if (curve is Line)
            {
                Line line = curve as Line;
                item.Type = "Line";
                item.Point0 = line.GetEndPoint(0).ToXml(document);
                item.Point1 = line.GetEndPoint(1).ToXml(document);

                return item;
            }
            if (curve is Arc)
            {
                Arc arc = curve as Arc;
                // An unbound arc, such as a full circle, has no end parameters to store and falls
                // through to null.
                if (arc.IsBound)
                {
                    item.Type = "Arc";
                    item.Center = arc.Center.ToXml(document);
                    item.Normal = arc.Normal.ToXml(document);
                    item.Radius = UnitZaltafen.ConvertFromAPI(document, UnitType.UT_Length, arc.Radius);
                    item.EndParameter0 = UnitZaltafen.ConvertFromAPI(document, UnitType.UT_Angle, arc.GetEndParameter(0));
                    item.EndParameter1 = UnitZaltafen.ConvertFromAPI(document, UnitType.UT_Angle, arc.GetEndParameter(1));

                    return item;
                }
            }

            return null;
        }

        public static Curve ToCurve(CurveXml item, Document document)
        {
            switch (item.Type)
            {
                case "Line":
                    return CurveXmlR.CreateBoundLine(item, document);
                case "Arc":
                    return CurveXmlR.CreateArc(item, document);
                // An unknown Type value yields null rather than an exception.
                default:
                    return null;
            }
        }
    }
}
