/*
 * Ribbon command that reopens an item from the HUB history and places it in the active document.
 * The HUB window, started at its History page, leaves a file path in RevitOutputXml. An .xml file
 * is turned into a family type by FamilyXmlR.Create. An .rfa file is loaded as a family, after the
 * user may delete a same-named family already in the project. Either way the resulting type is
 * handed to interactive placement.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.IO;
using Zaltafen.Revit.DB;
using Obrobex.Revit.Addin.HUB;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Obrobex.Model;
using Zaltafen.Common;
using Autodesk.Revit.UI.Selection;
using Zaltafen.Revit.UI;
using Obrobex.RevitAddin.PCW;

namespace Zaltafen.Obrobex.Verso.ExternalCommand
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class ObrobexHUBh : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string msg, Autodesk.Revit.DB.ElementSet elems)
        {
            if (!UtilitiesVerso.CheckVersion()) return Result.Cancelled;

            // Starts as Failed, so Revit gets Failed rather than the window's own result when the
            // window does not end with Succeeded and a path, or when the path has another
            // extension.
            Autodesk.Revit.UI.Result result = Result.Failed;
            MainWindow windowHUB = new MainWindow(MainWindow.ObrobexHubStart.History, commandData);

            windowHUB.ShowDialog();
            if (windowHUB.RevitResult == Result.Succeeded && windowHUB.RevitOutputXml != null)
            {
                FamilySymbol symbol = null;
                string ext = Path.GetExtension(windowHUB.RevitOutputXml);
                // Extensions are compared with exact, case-sensitive ==, so a path ending in .XML
                // or .RFA matches neither branch.
                if (ext == ".xml")
                {
                    string xml = File.ReadAllText(windowHUB.RevitOutputXml);
                    // Create fills symbol through the ref argument. On any non-Succeeded result
                    // the command returns at once without placing anything.
                    result = FamilyXmlR.Create(commandData, xml, true, ref symbol, null, false);
                    if (result != Result.Succeeded) return result;

                    FamilyInstanceZaltafen.PromptForFamilyInstancePlacementZaltafen(commandData, symbol);
                }
                else if (ext == ".rfa")
                {
                    //Import family to active document
                    string famName = Path.GetFileNameWithoutExtension(windowHUB.RevitOutputXml);
                    // Existing families are searched by the name taken from the file name, e.g. a
                    // file named Fan 200.rfa looks for a family called Fan 200.
                    List<Element> loadedFam = FilteredElementCollectorZaltafen.GetOfClass(commandData.Application.ActiveUIDocument.Document, typeof(Family), famName);
                    if (loadedFam.Count > 0)
                    {

                        string messageContent = "\r\nFamily with name '" + famName + "' already exist in this project.\r\n\r\nDo you want to delete and add new?\r\n";
                        TaskDialogResult tdr = TaskDialog.Show("Verso", messageContent, TaskDialogCommonButtons.Yes | TaskDialogCommonButtons.No);
                        if (tdr == TaskDialogResult.Yes)
                        {
                            FamilyXmlR.FamilyDelete(commandData.Application.ActiveUIDocument.Document, loadedFam);
                        }
                        else
                        {
                            // Declining the replacement leaves the project untouched and reports
                            // Cancelled before any load is attempted.
                            return Result.Cancelled;
                        }
                    }


                    Family fam = null;
                    FamilyZaltafen.LoadWithTransaction(commandData.Application.ActiveUIDocument.Document, windowHUB.RevitOutputXml, ref fam);
                    // A null family, or a family with no types, leaves result at Failed. Otherwise
                    // the first type id the set enumerates is placed and Succeeded is returned.
                    if (fam != null)
                    {
                        List<ElementId> elements = fam.GetFamilySymbolIds().ToList();
                        if (elements != null && elements.Count > 0)
                        {
                            FamilySymbol firstSymbol = fam.Document.GetElement(elements[0]) as FamilySymbol;
                            FamilyInstanceZaltafen.PromptForFamilyInstancePlacementZaltafen(commandData, firstSymbol);
                            result = Result.Succeeded;
                        }
                    }
                }
            }
            return result;
        }
    }
}
