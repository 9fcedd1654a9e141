/*
 * Converts nested XML curve lists into a CurveArrArray, with one CurveArray per inner list and
 * every curve converted through CurveXmlR.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace Obrobex.Model.Revit.DB
{
    public class CurveArrArrayR
    {
        public static CurveArrArray ToCurveArrArray(CurveArrArrayXml curvesXML, Document document)
        {
            CurveArrArray result = new CurveArrArray();
            // Order is kept at both levels, so the first inner list becomes the first CurveArray
            // in the result.
            foreach (List<CurveXml> curvesList in curvesXML.Curves)
            {
                CurveArray curveArray = new CurveArray();
                foreach (CurveXml curveXml in curvesList)
                {
                    Curve curve = CurveXmlR.ToCurve(curveXml, document);
                    curveArray.Append(curve);
                }
                result.Append(curveArray);
            }
            return result;
        }
    }
}
