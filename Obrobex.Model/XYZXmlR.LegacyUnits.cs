/*
 * Converts between Revit XYZ points and XYZXml. ToXml and ToXyz convert each coordinate between
 * internal length units and the document's length display units. GetVector copies the raw numbers
 * without any conversion, for use with direction vectors such as plane normals. GetVectorZ returns
 * world Z.
 */
using Autodesk.Revit.DB;
using Zaltafen.Revit.DB;
using XYZ = Autodesk.Revit.DB.XYZ;

namespace Obrobex.Model
{
    public class XYZXmlR
    {
        public static XYZXml ToXml(XYZ xyz, Document document)
        {
            XYZXml item = new XYZXml();

            // Each coordinate is converted separately as a length, so the XML holds values in the
            // document's display units.
            item.X = UnitZaltafen.ConvertFromAPI(document, UnitType.UT_Length, xyz.X);
            item.Y = UnitZaltafen.ConvertFromAPI(document, UnitType.UT_Length, xyz.Y);
            item.Z = UnitZaltafen.ConvertFromAPI(document, UnitType.UT_Length, xyz.Z);
            return item;
        }

        public static XYZ ToXyz(XYZXml item, Document document)
        {
            return new XYZ(UnitZaltafen.ConvertToAPI(item.X, document, UnitType.UT_Length), UnitZaltafen.ConvertToAPI(item.Y, document, UnitType.UT_Length), UnitZaltafen.ConvertToAPI(item.Z, document, UnitType.UT_Length));
        }

        internal static XYZ GetVector(XYZXml vector)
        {
            // No unit conversion is done here; the XML numbers are taken as they are, which suits
            // unit-free directions.
            return new XYZ(vector.X, vector.Y, vector.Z);
        }

        internal static XYZ GetVectorZ()
        {
            return new XYZ(0,0,1);
        }
    }
}
