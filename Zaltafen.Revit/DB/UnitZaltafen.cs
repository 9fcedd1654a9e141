using Autodesk.Revit.DB;

namespace Zaltafen.Revit.DB
{
    /// <summary>Conversions between Revit's internal units and a unit, or the document's display unit of a spec.</summary>
    public static class UnitZaltafen
    {
        public static double ConvertToAPI(double value, ForgeTypeId unitTypeId) => UnitUtils.ConvertToInternalUnits(value, unitTypeId);

        public static double ConvertToAPI(this double value, Document document, ForgeTypeId specTypeId) => ConvertToAPI(value, DisplayUnit(document, specTypeId));

        public static double ConvertFromAPI(ForgeTypeId unitTypeId, double value) => UnitUtils.ConvertFromInternalUnits(value, unitTypeId);

        public static double ConvertFromAPI(Document document, ForgeTypeId specTypeId, double value) => ConvertFromAPI(DisplayUnit(document, specTypeId), value);

        static ForgeTypeId DisplayUnit(Document document, ForgeTypeId specTypeId) => document.GetUnits().GetFormatOptions(specTypeId).GetUnitTypeId();
    }
}
