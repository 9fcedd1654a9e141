/*
 * Builds CurveArrArrayXml loop sets, which are lists of curve lists where each inner list is one
 * loop. A set comes either from a Geometry description (a circle, or a rectangle standing on its
 * height) or from a Revit CurveArrArray. The Geometry path dispatches on Type and then ZDirection.
 * It converts lengths into API units to compute points, then stores points through ToXml and radii
 * through ConvertFromAPI. The profile path hands each curve to CurveXmlR.GetItem. The Append
 * overloads add loops to an existing set and create its list on first use.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using Zaltafen.Revit.DB;
using Zaltafen.Common;
using Obrobex.Model.v01;

namespace Obrobex.Model
{
    public class CurveArrArrayXmlR
    {
        /// <summary>
        /// Returns null for any case not handled below, so callers must check the result: a
        /// non-Circle type whose ZDirection is not "Heigth", or a "Heigth" geometry whose normal
        /// has a nonzero Z.
        /// </summary>
        internal static CurveArrArrayXml GetCurves(ElementVerso e, Document document)
        {
            CurveArrArrayXml result = new CurveArrArrayXml();
            result.Curves = new List<List<CurveXml>>();

            Obrobex.Model.v01.Geometry g = e.Geometry;
            switch (g.Type)
            {
                case "Circle":
                    GetCurvesCircle(ref result,g,document);
                    return result;
                default:
                    switch (g.ZDirection)
                    {
                        case "Heigth":
                            // The rectangle's width direction is the cross product of the normal
                            // with z. A normal with a Z component would shorten that vector and so
                            // the width, and a normal parallel to z would make it zero, so only
                            // normals with zero Z are accepted.
                            if (UtilitiesZaltafen.IsDouble0(g.Normal.Z))
                            {
                                GetCurvesZDirectionHeight(ref result, g, document);
                                return result;
                            }
                            break;
                    }
                    break;
            }
            return null;
        }

        private static void GetCurvesCircle(ref CurveArrArrayXml result, Model.v01.Geometry g, Document document)
        {
            // The diameter is converted to API units before halving, and SetCircleXml converts the
            // radius back to document units. The loop is built with the geometry normal negated,
            // which reverses the arcs' orientation relative to g.Normal.
            XYZ center = g.Origin.ToXyz(document);
            double radius = UnitZaltafen.ConvertToAPI(g.Diameter, document) / 2.0d;
            XYZ normal = g.Normal.GetVector();
            List<CurveXml> cs = new List<CurveXml>();
            SetCircleXml(document, ref cs, center, radius, normal.Negate());
            result.Curves.Add(cs);
        }

        private static void SetCircleXml(Document document, ref List<CurveXml> cs, XYZ center, double radius, XYZ normal)
        {
            CurveXml item = new CurveXml();
            item.Type = "Arc";
            item.Center = center.ToXml(document);
            item.Normal = normal.ToXml(document);
            item.Radius = UnitZaltafen.ConvertFromAPI(document, UnitType.UT_Length, radius);
            // Two arcs with end parameters 180 to 360, then 0 to 180, make one loop. These values
            // are stored as given, not passed through ConvertFromAPI, while CreateArc later
            // converts EndParameter values as angles in document units.
            item.EndParameter0 = 180;
            item.EndParameter1 = 360;
            cs.Add(item);

            item = new CurveXml();
            item.Type = "Arc";
            item.Center = center.ToXml(document);
            item.Normal = normal.ToXml(document);
            item.Radius = UnitZaltafen.ConvertFromAPI(document, UnitType.UT_Length, radius);
            item.EndParameter0 = 0;
            item.EndParameter1 = 180;
            cs.Add(item);
        }

        /// <summary>
        /// Builds a four-line closed rectangle in the vertical plane through Origin. Example with z
        /// as (0,0,1), normal (1,0,0), center at the origin, height 2 and width 4: vdirection =
        /// (1,0,0)×(0,0,1) = (0,-1,0), top is (0,0,1) and bottom is (0,0,-1). That gives p0
        /// (0,-2,1), p1 (0,2,1), p2 (0,2,-1) and p3 (0,-2,-1), and the lines run p0→p1→p2→p3→p0.
        /// </summary>
        private static void GetCurvesZDirectionHeight(ref CurveArrArrayXml result, Model.v01.Geometry g, Document document)
        {
            XYZ center = g.Origin.ToXyz(document);
            XYZ normal = g.Normal.GetVector();
            double height = UnitZaltafen.ConvertToAPI(g.Heigth, document);
            double width = UnitZaltafen.ConvertToAPI(g.Width, document);
            XYZ z = XYZXmlR.GetVectorZ();
            XYZ vdirection = normal.CrossProduct(z);
            XYZ top = center + z * height / 2.0d;
            XYZ bottom = center + z.Negate() * height / 2.0d;
            XYZ p0 = top + vdirection * width / 2.0d;
            XYZ p1 = top + vdirection.Negate() * width / 2.0d;
            XYZ p2 = bottom + vdirection.Negate() * width / 2.0d;
            XYZ p3 = bottom + vdirection * width / 2.0d;
            List<CurveXml> cs = new List<CurveXml>();
            cs.Add(GetLineXml(document, p0, p1));
            cs.Add(GetLineXml(document, p1, p2));
            cs.Add(GetLineXml(document, p2, p3));
            cs.Add(GetLineXml(document, p3, p0));
            result.Curves.Add(cs);
        }

        private static CurveXml GetLineXml(Document document, XYZ p0, XYZ p1)
        {
            CurveXml item = new CurveXml();
            item.Type = "Line";
            item.Point0 = p0.ToXml(document);
            item.Point1 = p1.ToXml(document);
            return item;
        }

        #region GetItem
        /// <summary>
        /// Adds one inner list per CurveArray, in order. Curves that GetItem cannot represent
        /// (anything but lines and bound arcs) are dropped, and an array with none left still adds
        /// an empty list.
        /// </summary>
        public static CurveArrArrayXml GetCurves(CurveArrArray profile, Document document)
        {
            CurveArrArrayXml result = new CurveArrArrayXml();
            result.Curves = new List<List<CurveXml>>();
            foreach (CurveArray item in profile)
            {
                List<CurveXml> cs = new List<CurveXml>();
                foreach (Curve c in item)
                {
                    CurveXml temp = CurveXmlR.GetItem(c, document);
                    if (temp != null)
                    {
                        cs.Add(temp);
                    }
                }
                result.Curves.Add(cs);
            }

            return result;

        }
        #endregion

        /// <summary>
        /// Adds c itself as one loop, so later changes to c show in item. Curves is created if it
        /// is null.
        /// </summary>
        public static void Append(ref CurveArrArrayXml item, List<CurveXml> c)
        {
            if (item.Curves == null) item.Curves = new List<List<CurveXml>>();
            item.Curves.Add(c);
        }

        /// <summary>
        /// Wraps a single curve as its own one-curve loop.
        /// </summary>
        public static void Append(ref CurveArrArrayXml item, CurveXml c)
        {
            if (item.Curves == null) item.Curves = new List<List<CurveXml>>();
            item.Curves.Add(new List<CurveXml>() { c });
        }
    }
}
