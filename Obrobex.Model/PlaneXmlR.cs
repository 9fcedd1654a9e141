using Autodesk.Revit.DB;
using Zaltafen.Revit.DB;

namespace Obrobex.Model
{
    public class PlaneXmlR
    {
        public static PlaneXml ToXml(Plane plane, Autodesk.Revit.DB.Document document)
        {
            PlaneXml item = new PlaneXml();

            item.Normal = XYZXmlR.ToXml(plane.Normal, document);
            item.Origin = XYZXmlR.ToXml(plane.Origin, document);
            item.XVec = XYZXmlR.ToXml(plane.XVec, document);
            item.YVec = XYZXmlR.ToXml(plane.YVec, document);

            return item;
        }

        public static Plane CreateNewPlane(XYZXml normXml, XYZXml originXml, Document document)
        {
            XYZ norm = XYZXmlR.ToXyz(normXml, document);
            XYZ origin = XYZXmlR.ToXyz(originXml, document);
            return PlaneZaltafen.NewPlane(document.Application, norm, origin);
        }

        /// <summary>
        /// Keeps the XML normal and origin and builds the in-plane axes from world Z. For a normal
        /// of (1,0,0) the Y axis is (1,0,0)×(0,0,1) = (0,-1,0). A vertical normal would give a
        /// zero cross product, so world X is used for it instead.
        /// </summary>
        internal static PlaneXml ToXml(v01.ElementVerso eVerso, Document document)
        {
            PlaneXml item = new PlaneXml();

            item.Normal = eVerso.Geometry.Normal;
            item.Origin = eVerso.Geometry.Origin;
            // Algoritmas plokscių suradimui
            //Normalë sutampa su ortho projekcijos viršugalio vektoriaus,
            //o leisti viršugaliui susikirsti su užrašomuoju horizontaliu vektoriumi ir gausime kitą plokštumą, Y koord.           

            XYZ vectorZ = XYZXmlR.GetVectorZ();
            if (XYZXmlR.GetVector(item.Normal).CrossProduct(vectorZ).IsZeroLength()) vectorZ = XYZ.BasisX;

            XYZ vectorYZ = XYZXmlR.ToXyz(item.Normal, document).CrossProduct(vectorZ);
            // X takes that world axis and Y takes normal × X, so the plane axes depend on the normal
            // being horizontal or vertical.
            item.XVec = XYZXmlR.ToXml(vectorZ, document);
            item.YVec = XYZXmlR.ToXml(vectorYZ, document);
            return item;
        }
    }
}
