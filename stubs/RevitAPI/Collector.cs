// Stand-in of the host's Revit API (RevitAPI.dll): FilteredElementCollector and the element filters the suite
// passes to it (class, category, element type, family symbol, family instance, logical and/or).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>Collects the document's elements that pass every filter applied; read when enumerated.</summary>
    public partial class FilteredElementCollector : IEnumerable<Element>, IDisposable
    {
        readonly Document document;
        readonly List<ElementFilter> filters = new List<ElementFilter>();

        public FilteredElementCollector(Document document) { this.document = document ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("document"); }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            filters.Add(filter ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("filter"));
            return this;
        }
        public FilteredElementCollector OfClass(Type type) => WherePasses(new ElementClassFilter(type));
        public FilteredElementCollector OfCategory(BuiltInCategory category) => WherePasses(new ElementCategoryFilter(category));
        public FilteredElementCollector WhereElementIsElementType() => WherePasses(new ElementIsElementTypeFilter());
        public FilteredElementCollector WhereElementIsNotElementType() => WherePasses(new ElementIsElementTypeFilter(true));

        public IList<Element> ToElements() => Matches().ToList();
        public ICollection<ElementId> ToElementIds() => Matches().Select(e => e.Id).ToList();
        public Element FirstElement() => Matches().FirstOrDefault();
        public IEnumerator<Element> GetEnumerator() => Matches().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        /// <summary>
        /// Dispose does nothing in this stub, while in Revit it frees the collector's native
        /// resources.
        /// </summary>
        public void Dispose() { }

        IEnumerable<Element> Matches()
        {
            if (filters.Count == 0)
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The collector does not have a filter applied. Extraction or iteration of elements is not permitted without a filter.");
            // a copy, so the caller may delete elements while iterating
            return document.Elements.Where(e => filters.All(f => f.Passes(e))).ToList();
        }
    }

    public abstract partial class ElementFilter : APIObject
    {
        internal abstract bool Passes(Element element);
        public bool PassesFilter(Element element) => Passes(element);
    }

    public partial class ElementClassFilter : ElementFilter
    {
        readonly Type type;
        /// <summary>
        /// This stub accepts every subclass of Element, unlike Revit, whose ElementClassFilter
        /// throws for the few element classes that have no native counterpart, such as Room, which
        /// need their own filter.
        /// </summary>
        public ElementClassFilter(Type type)
        {
            if (type == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("type");
            if (!typeof(Element).IsAssignableFrom(type)) throw new Autodesk.Revit.Exceptions.ArgumentException("The type is not a class of elements.", "type");
            this.type = type;
        }
        internal override bool Passes(Element element) => type.IsInstanceOfType(element);
    }

    public partial class ElementCategoryFilter : ElementFilter
    {
        readonly ElementId categoryId;
        public ElementCategoryFilter(BuiltInCategory category) { categoryId = new ElementId(category); }
        internal override bool Passes(Element element) => element.Category != null && element.Category.Id == categoryId;
    }

    public partial class ElementIsElementTypeFilter : ElementFilter
    {
        readonly bool inverted;
        public ElementIsElementTypeFilter() { }
        public ElementIsElementTypeFilter(bool inverted) { this.inverted = inverted; }
        internal override bool Passes(Element element) => (element is ElementType) != inverted;
    }

    /// <summary>Passes the types (symbols) of one family.</summary>
    public partial class FamilySymbolFilter : ElementFilter
    {
        readonly ElementId familyId;
        public FamilySymbolFilter(ElementId familyId) { this.familyId = familyId ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("familyId"); }
        internal override bool Passes(Element element) => element is FamilySymbol s && s.Family != null && s.Family.Id == familyId;
    }

    /// <summary>Passes the instances of one family symbol.</summary>
    public partial class FamilyInstanceFilter : ElementFilter
    {
        readonly ElementId symbolId;
        public FamilyInstanceFilter(Document document, ElementId familySymbolId)
        {
            if (!(document.GetElement(familySymbolId) is FamilySymbol)) throw new Autodesk.Revit.Exceptions.ArgumentException("The id is not of a family symbol of the document.", "familySymbolId");
            symbolId = familySymbolId;
        }
        internal override bool Passes(Element element) => element is FamilyInstance i && i.Symbol != null && i.Symbol.Id == symbolId;
    }

    public partial class LogicalOrFilter : ElementFilter
    {
        readonly List<ElementFilter> filters;
        public LogicalOrFilter(IList<ElementFilter> filters) { this.filters = (filters ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("filters")).ToList(); }
        internal override bool Passes(Element element) => filters.Any(f => f.Passes(element));
    }

    public partial class LogicalAndFilter : ElementFilter
    {
        readonly List<ElementFilter> filters;
        public LogicalAndFilter(ElementFilter filter1, ElementFilter filter2)
        {
            filters = new List<ElementFilter> { filter1 ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("filter1"), filter2 ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("filter2") };
        }
        internal override bool Passes(Element element) => filters.All(f => f.Passes(element));
    }
}
