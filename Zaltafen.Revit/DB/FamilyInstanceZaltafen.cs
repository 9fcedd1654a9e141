/*
 * Starts Revit's interactive placement of a family type, given either the FamilySymbol or its
 * ElementId; the id overload looks the type up and calls the first.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Zaltafen.Revit.DB
{
    public static class FamilyInstanceZaltafen
    {
        /// <summary>Lets the user place instances of the type in the active document until they end the placement.</summary>
        public static void PromptForFamilyInstancePlacementZaltafen(ExternalCommandData commandData, FamilySymbol familySymbol)
        {
            try
            {
                // The user ending placement raises OperationCanceledException, so it is swallowed
                // and the method returns.
                commandData.Application.ActiveUIDocument.PromptForFamilyInstancePlacement(familySymbol);
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
            }
        }

        public static void PromptForFamilyInstancePlacementZaltafen(ExternalCommandData commandData, ElementId familySymbolId)
        {
            // The as cast gives null when the id is not a FamilySymbol.
            var familySymbol = commandData.Application.ActiveUIDocument.Document.GetElement(familySymbolId) as FamilySymbol;
            PromptForFamilyInstancePlacementZaltafen(commandData, familySymbol);
        }
    }
}
