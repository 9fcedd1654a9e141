/*
 * Converts points between Revit XYZ and XML triples, passing each coordinate through the Length
 * conversion. GetVector and GetVectorZ build direction vectors with no unit conversion.
 */
using Autodesk.Revit.DB;
using Zaltafen.Common;
using Zaltafen.Revit.DB;

namespace Obrobex.Model
{
    public static class XYZXmlR
    {
        public static XYZXml ToXml(XYZ xyz, Document document)
        {
            XYZXml result = new XYZXml();
            result.X = UnitZaltafen.ConvertFromAPI(document, SpecTypeId.Length, xyz.X);
            result.Y = UnitZaltafen.ConvertFromAPI(document, SpecTypeId.Length, xyz.Y);
            result.Z = UnitZaltafen.ConvertFromAPI(document, SpecTypeId.Length, xyz.Z);
            return result;
        }

        public static XYZ ToXyz(this XYZXml item, Document document)
        {
            return new XYZ(UnitZaltafen.ConvertToAPI(item.X, document, SpecTypeId.Length), UnitZaltafen.ConvertToAPI(item.Y, document, SpecTypeId.Length), UnitZaltafen.ConvertToAPI(item.Z, document, SpecTypeId.Length));
        }

        internal static XYZ GetVector(XYZXml vector)
        {
            // Directions are copied as they are and not normalized, so their length is whatever
            // the XML holds.
            return new XYZ(vector.X, vector.Y, vector.Z);
        }

        internal static XYZ GetVectorZ()
        {
            return new XYZ(0, 0, 1);
        }
    }
}
