using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace Zaltafen.Revit.UI
{
    public static class UIDocumentZaltafen
    {
        /// <summary>The picked reference, or null when the user cancels the pick.</summary>
        public static Reference PickObject(UIDocument uiDocument, ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt)
        {
            try
            {
                return uiDocument.Selection.PickObject(objectType, selectionFilter, statusPrompt);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return null;
            }
        }

        public static void ClearSelection(UIDocument uiDocument) => uiDocument.Selection.SetElementIds(new List<ElementId>());
    }
}
