/*
 * Short Revit lookups: the active document from command data, an element by integer id, and an
 * element's location as a point or curve length.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Zaltafen.Revit.DB
{
    public static class DocumentZaltafen
    {
        public static Document GetDocument(ExternalCommandData commandData) => commandData.Application.ActiveUIDocument.Document;
    }

    public static class ElementZaltafen
    {
        public static Element GetElement(Document document, int id) => document.GetElement(new ElementId(id));

        /// <summary>
        /// The as cast gives null when the location is a curve or absent.
        /// </summary>
        public static LocationPoint GetLocationPoint(Element element) => element.Location as LocationPoint;
    }

    public static class LocationCurveZaltafen
    {
        /// <summary>Length of the element's location curve (internal units); 0 for an element without one.</summary>
        public static double GetLength(Element element) => (element.Location as LocationCurve)?.Curve.Length ?? 0;
    }
}
