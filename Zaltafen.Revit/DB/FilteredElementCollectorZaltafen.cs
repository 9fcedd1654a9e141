using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Zaltafen.Revit.DB
{
    public static class FilteredElementCollectorZaltafen
    {
        /// <summary>The elements of a class (types included) named name.</summary>
        public static List<Element> GetOfClass(this Document document, Type type, string name)
            => new FilteredElementCollector(document).OfClass(type).Where(e => e.Name == name).ToList();

        /// <summary>The elements and element types named name whose class is named type (e.g. "Material", "FamilySymbol").</summary>
        public static List<Element> GetElementsAndTypes(Document document, string name, string type)
            => new FilteredElementCollector(document)
                .WherePasses(new LogicalOrFilter(new List<ElementFilter> { new ElementIsElementTypeFilter(), new ElementIsElementTypeFilter(true) }))
                .Where(e => e.Name == name && e.GetType().Name == type).ToList();
    }
}
