using Autodesk.Revit.DB;

namespace Zaltafen.Revit.DB
{
    public static class ParameterZaltafen
    {
        /// <summary>The element's built-in parameter, or with INVALID its parameter named name (an ElementSet hands out objects).</summary>
        public static Parameter GetParameter(object element, BuiltInParameter builtInParameter, string name)
            => builtInParameter != BuiltInParameter.INVALID ? ((Element)element).get_Parameter(builtInParameter) : ((Element)element).LookupParameter(name);

        public static object Get(Element element, BuiltInParameter builtInParameter) => Get(element.get_Parameter(builtInParameter));

        public static object Get(Element element, string name) => Get(element.LookupParameter(name));

        /// <summary>The value by storage type (double in internal units, int, string, ElementId); null when there is none.</summary>
        static object Get(Parameter parameter)
        {
            if (parameter == null || !parameter.HasValue) return null;
            switch (parameter.StorageType)
            {
                case StorageType.Double: return parameter.AsDouble();
                case StorageType.Integer: return parameter.AsInteger();
                case StorageType.String: return parameter.AsString();
                case StorageType.ElementId: return parameter.AsElementId();
            }
            return null;
        }

        /// <summary>Writes a double, int, string, ElementId or an element's id; a null value writes nothing.</summary>
        public static void Set(Parameter parameter, object value)
        {
            switch (value)
            {
                case double d: parameter.Set(d); break;
                case int i: parameter.Set(i); break;
                case string s: parameter.Set(s); break;
                case ElementId id: parameter.Set(id); break;
                case Element e: parameter.Set(e.Id); break;
            }
        }

        public static void Set(Element element, BuiltInParameter builtInParameter, string name, object value) => Set(GetParameter(element, builtInParameter, name), value);
    }
}
