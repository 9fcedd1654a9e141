/*
 * Converts outline loops to and from their XML form. One GetCurves builds loops from an element's
 * geometry description: a circle becomes two half arcs and a vertical rectangle becomes four
 * lines, and any other shape gives null. The other GetCurves reads an existing CurveArrArray and
 * keeps only what CurveXmlR.GetItem can express. Points go through XYZXmlR, so they are converted
 * from XML lengths to Revit values and back before they are stored.
 */
using Autodesk.Revit.DB;
using Obrobex.Model.v01;
using Zaltafen.Common;
using Zaltafen.Revit.DB;
using System;
using System.Collections.Generic;

namespace Obrobex.Model
{
    public class CurveArrArrayXmlR
    {
        internal static CurveArrArrayXml GetCurves(ElementVerso e, Document document)
        {
            CurveArrArrayXml result = new CurveArrArrayXml();
            result.Curves = new List<System.Collections.Generic.List<CurveXml>>();
            Geometry g = e.Geometry;
            // Only two shapes are handled. Any other Type, a ZDirection other than "Heigth", or a
            // normal with a Z part falls through to the null return, so callers must expect null.
            switch (g.Type)
            {
                case "Circle":
                    GetCurvesCircle(ref result, g, document);
                    return result;
                default:
                    switch (g.ZDirection)
                    {
                        case "Heigth":
                            // The normal must be horizontal. Then normal × Z gives a horizontal
                            // width axis; a vertical normal would give a zero vector and collapse
                            // the rectangle.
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

        private static void GetCurvesCircle(ref CurveArrArrayXml result, Geometry g, Document document)
        {
            XYZ c = XYZXmlR.ToXyz(g.Origin, document);
            double diameter = UnitZaltafen.ConvertToAPI(g.Diameter, document, SpecTypeId.Length);
            XYZ normal = XYZXmlR.GetVector(g.Normal);
            List<CurveXml> cs = new List<CurveXml>();
            // The radius is half the converted diameter. The normal is reversed, so the arcs face
            // opposite to g.Normal.
            SetCircleXml(document, ref cs, c, diameter / 2, normal.Negate());
            result.Curves.Add(cs);
        }

        private static void SetCircleXml(Document document, ref List<CurveXml> cs, XYZ center, double radius, XYZ normal)
        {
            CurveXml cx = new CurveXml();
            cx.Type = "Arc";
            cx.Center = XYZXmlR.ToXml(center, document);
            cx.Normal = XYZXmlR.ToXml(normal, document);
            cx.Radius = UnitZaltafen.ConvertFromAPI(document, SpecTypeId.Length, radius);
            // The circle is stored as two half arcs with the same center, normal and radius, 180
            // to 360 and 0 to 180 in the XML angle unit. CurveXmlR.CreateArc converts these
            // through the Angle spec when the loop is rebuilt.
            cx.EndParameter0 = 180;
            cx.EndParameter1 = 360;
            cs.Add(cx);
            cx = new CurveXml();
            cx.Type = "Arc";
            cx.Center = XYZXmlR.ToXml(center, document);
            cx.Normal = XYZXmlR.ToXml(normal, document);
            cx.Radius = UnitZaltafen.ConvertFromAPI(document, SpecTypeId.Length, radius);
            cx.EndParameter0 = 0;
            cx.EndParameter1 = 180;
            cs.Add(cx);
        }

        private static void GetCurvesZDirectionHeight(ref CurveArrArrayXml result, Geometry g, Document document)
        {
            XYZ c = XYZXmlR.ToXyz(g.Origin, document);
            XYZ normal = XYZXmlR.GetVector(g.Normal);
            double height = UnitZaltafen.ConvertToAPI(g.Heigth, document, SpecTypeId.Length);
            double width = UnitZaltafen.ConvertToAPI(g.Width, document, SpecTypeId.Length);
            XYZ normalZ = XYZXmlR.GetVectorZ();
            // For normal (1,0,0) the width axis is (0,-1,0). Its length equals the normal's,
            // because GetVector does not normalize. With origin (0,0,0), height 2 and width 4 this
            // gives p0=(0,-2,1), p1=(0,2,1), p2=(0,2,-1) and p3=(0,-2,-1).
            XYZ normalW = normal.CrossProduct(normalZ);
            XYZ top = c + normalZ * height / 2;
            XYZ bottom = c + normalZ.Negate() * height / 2;
            XYZ p0 = top + normalW * width / 2;
            XYZ p1 = top + normalW.Negate() * width / 2;
            XYZ p2 = bottom + normalW.Negate() * width / 2;
            XYZ p3 = bottom + normalW * width / 2;
            List<CurveXml> cs = new List<CurveXml>();
            // The lines run p0→p1→p2→p3→p0, each starting where the last ended, so the four form
            // one closed loop.
            cs.Add(GetLineXml(document, p0, p1));
            cs.Add(GetLineXml(document, p1, p2));
            cs.Add(GetLineXml(document, p2, p3));
            cs.Add(GetLineXml(document, p3, p0));
            result.Curves.Add(cs);
        }

        private static CurveXml GetLineXml(Document document, XYZ p0, XYZ p1)
        {
            CurveXml result = new CurveXml();
            result.Type = "Line";
            result.Point0 = XYZXmlR.ToXml(p0, document);
            result.Point1 = XYZXmlR.ToXml(p1, document);
            return result;
        }

        public static CurveArrArrayXml GetCurves(CurveArrArray profile, Document document)
        {
            CurveArrArrayXml result = new CurveArrArrayXml();
            result.Curves = new List<List<CurveXml>>();
            var loops = profile.GetEnumerator();
            while (loops.MoveNext())
            {
                List<CurveXml> cs = new List<CurveXml>();
                CurveArray ca = loops.Current as CurveArray;
                // Each CurveArray becomes one loop. Curves for which GetItem returns null are
                // dropped, and a loop with nothing left is still added as an empty list.
                foreach (Curve c in ca)
                {
                    CurveXml item = CurveXmlR.GetItem(c, document);
                    if (item != null)
                    {
                        cs.Add(item);
                    }
                }
                result.Curves.Add(cs);
            }
            return result;
        }

        public static void Append(ref CurveArrArrayXml item, List<CurveXml> c)
        {
            if (item.Curves == null) item.Curves = new List<List<CurveXml>>();
            item.Curves.Add(c);
        }

        public static void Append(ref CurveArrArrayXml item, CurveXml c)
        {
            // Curves is created on first use, so a freshly built CurveArrArrayXml can be appended
            // to.
            if (item.Curves == null) item.Curves = new List<List<CurveXml>>();
            // The single curve is wrapped as a one-item loop of its own.
            item.Curves.Add(new List<CurveXml>() { c });
        }
    }
}
