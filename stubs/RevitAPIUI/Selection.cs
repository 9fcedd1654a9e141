// Stand-in of the host's Revit UI API (RevitAPIUI.dll): Autodesk.Revit.UI.Selection.
// Autodesk.Revit.UI/Selection/Selection.cs reaches the native picker through raw pointers and stays
// out of the build; here a pick lists the document's elements that pass the filter and reads the chosen
// id from standard input (no input = the pick was cancelled, as when the user presses Esc).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType { Nothing = 0, Element = 1, PointOnElement = 2, Edge = 3, Face = 4, LinkedElement = 5, Subelement = 6 }

    public interface ISelectionFilter
    {
        bool AllowElement(Element elem);
        bool AllowReference(Reference reference, XYZ position);
    }

    public partial class Selection
    {
        readonly Document document;
        List<ElementId> selected = new List<ElementId>();

        internal Selection(Document document) { this.document = document; }

        public ICollection<ElementId> GetElementIds() => new List<ElementId>(selected);

        public void SetElementIds(ICollection<ElementId> elementIds)
        {
            if (elementIds == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("elementIds");
            selected = new List<ElementId>(elementIds);
        }

        public Reference PickObject(ObjectType objectType) => PickObject(objectType, null, "Select an element");

        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter) => PickObject(objectType, selectionFilter, "Select an element");

        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            if (!Enum.IsDefined(typeof(ObjectType), objectType)) throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("objectType");
            if (statusPrompt == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("statusPrompt");
            var candidates = new FilteredElementCollector(document).WhereElementIsNotElementType().ToElements()
                .Where(e => selectionFilter == null || selectionFilter.AllowElement(e)).ToList();
            var choices = candidates.Select(e => new KeyValuePair<int, string>(e.Id.IntegerValue, e.Id.IntegerValue + " " + (e.Category?.Name ?? "") + " " + e.Name)).ToList();
            int? answer = ConsoleDialogProxy.Ask("Select", new[] { statusPrompt }, choices, null);
            if (answer == null) throw new Autodesk.Revit.Exceptions.OperationCanceledException("The user aborted the pick operation.");
            return new Reference(candidates.First(e => e.Id.IntegerValue == answer.Value));
        }
    }
}
