/*
 * Creates MEP connector elements in a family document from XML element descriptions. Each of the
 * three methods reads the SystemClassification property and parses it into its discipline's system
 * type enum. Each then converts the Origin property to internal units and finds the face of the
 * element's Parent nearest that point. The connector is created on that face's reference.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Zaltafen.Revit.DB;
using System;

namespace Obrobex.Model.Revit.DB
{
    public class ConnectorElementR
    {
        public static ConnectorElement CreateHvacConnector(
            ExternalCommandData commandData,
            Document document,
            ElementXml e)
        {
            string systemClassification = ElementXmlR.GetStringProperty(e, "SystemClassification");
            // SystemClassification must be an exact DuctSystemType member name, or Enum.Parse
            // throws ArgumentException.
            DuctSystemType dst = (DuctSystemType)Enum.Parse(typeof(DuctSystemType), systemClassification);

            string shape = ElementXmlR.GetStringProperty(e, "Shape");
            // Shape must be an exact ConnectorProfileType member name; only duct connectors take a
            // profile.
            ConnectorProfileType cpt = (ConnectorProfileType)Enum.Parse(typeof(ConnectorProfileType), shape);

            var xyzProperty = ElementXmlR.GetXyzProperty(e, "Origin");
            var origin = XYZXmlR.ToXyz(xyzProperty, document);
            // Parent must be the host Element. Origin is used only to choose the face and is not
            // passed to the creation call.
            var face = FaceZaltafen.GetNearest(e.Parent as Element, origin);
            var reference = face.Reference;

            return ConnectorElement.CreateDuctConnector(document, dst, cpt, reference);
        }

        public static ConnectorElement CreateElectricalConnector(
            ExternalCommandData commandData,
            Document document,
            ElementXml e)
        {
            string systemClassification = ElementXmlR.GetStringProperty(e, "SystemClassification");
            // Parsed into ElectricalSystemType; electrical connectors take no profile shape.
            ElectricalSystemType est = (ElectricalSystemType)Enum.Parse(typeof(ElectricalSystemType), systemClassification);

            var xyzProperty = ElementXmlR.GetXyzProperty(e, "Origin");
            var origin = XYZXmlR.ToXyz(xyzProperty, document);
            var face = FaceZaltafen.GetNearest(e.Parent as Element, origin);
            var reference = face.Reference;

            return ConnectorElement.CreateElectricalConnector(document, est, reference);
        }
        public static ConnectorElement CreatePipingConnector(
            ExternalCommandData commandData,
            Document document,
            ElementXml e)
        {
            string systemClassification = ElementXmlR.GetStringProperty(e, "SystemClassification");
            // Parsed into PipeSystemType; piping connectors take no profile shape.
            PipeSystemType pst = (PipeSystemType)Enum.Parse(typeof(PipeSystemType), systemClassification);

            var xyzProperty = ElementXmlR.GetXyzProperty(e, "Origin");
            var origin = XYZXmlR.ToXyz(xyzProperty, document);
            var face = FaceZaltafen.GetNearest(e.Parent as Element, origin);
            var reference = face.Reference;

            return ConnectorElement.CreatePipeConnector(document, pst, reference);
        }
    }
}
