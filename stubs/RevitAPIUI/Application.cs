// Stand-in of the host's Revit UI API (RevitAPIUI.dll): the types that the Autodesk.Revit.UI folder does not
// hold and the add-in calls (external application/command, command data, UI application/document).
// Revit itself is not rebuilt; the stand-in host (stubs/RevitHost) creates these objects.
using System.Collections.Generic;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }
        public UIApplication Application { get; }
        public IDictionary<string, string> JournalData { get; set; } = new Dictionary<string, string>();
    }

    /// <summary>The application as handed to an external application at startup: the ribbon and the host's settings.</summary>
    public class UIControlledApplication
    {
        readonly List<RibbonPanel> panels = new List<RibbonPanel>();

        public UIControlledApplication(ControlledApplication controlledApplication) { ControlledApplication = controlledApplication; }

        public ControlledApplication ControlledApplication { get; }

        public RibbonPanel CreateRibbonPanel(string panelName)
        {
            Argument.CheckStringForNull(panelName, "panelName");
            foreach (RibbonPanel p in panels)
                if (p.Name == panelName)
                    throw new Autodesk.Revit.Exceptions.ArgumentException("Panel with this name already exists.", "panelName");
            var panel = new RibbonPanel(panelName);
            panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels() => new List<RibbonPanel>(panels);
    }

    public class UIApplication
    {
        public UIApplication(Autodesk.Revit.ApplicationServices.Application revitApp) { Application = revitApp; }

        public Autodesk.Revit.ApplicationServices.Application Application { get; }

        /// <summary>Set by the host to the document it opened.</summary>
        public UIDocument ActiveUIDocument { get; set; }
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(document);
        }

        public Document Document { get; }

        public Selection.Selection Selection { get; }

        /// <summary>
        /// The user places instances of the symbol, one each time the prompt is answered, at the project origin
        /// (the stand-in has no view to click in); closing the prompt ends the placement as Esc does in Revit,
        /// with an OperationCanceledException.
        /// </summary>
        public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol)
        {
            if (familySymbol == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("familySymbol");
            var choices = new List<KeyValuePair<int, string>> { new KeyValuePair<int, string>(1, "Place at the project origin") };
            while (Autodesk.Revit.Proxy.UI.ConsoleDialogProxy.Ask("Place " + familySymbol.FamilyName + ": " + familySymbol.Name, new string[0], choices, null) != null)
            {
                using (var transaction = new Transaction(Document, "Place " + familySymbol.Name))
                {
                    transaction.Start();
                    if (!familySymbol.IsActive) familySymbol.Activate();
                    Document.Create.NewFamilyInstance(XYZ.Zero, familySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                    transaction.Commit();
                }
            }
            throw new Autodesk.Revit.Exceptions.OperationCanceledException("The user ended the placement.");
        }
    }

    /// <summary>Argument checks the Autodesk.Revit.UI sources call.</summary>
    internal static class Argument
    {
        internal static void CheckStringForNull(string value, string name)
        {
            if (value == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException(name);
        }
    }
}
