/*
 * Ribbon command for picking an item from the online BIM library and placing it. After the version
 * check it tests the internet connection. With a connection it opens the HUB window at its BIM
 * page, loads the chosen item as a family through BIMLibraryService, picks one of its types and
 * starts interactive placement. Without one it shows the window's no-connection page and cancels.
 * Revit receives the load result, or the window's own RevitResult when nothing was selected.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Attributes;
using System.Windows.Forms;
using IXVITOR.Common;
using Zaltafen.Revit.DB;
using Obrobex.Revit.Addin.HUB;
using Obrobex.Model.Revit.HUB.Services;
using System.Windows;
using Zaltafen.Common;

namespace Zaltafen.Obrobex.Verso.ExternalCommand
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class ObrobexHUBbim : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string msg, Autodesk.Revit.DB.ElementSet elems)
        {
            if (!UtilitiesVerso.CheckVersion()) return Result.Cancelled;

            bool checkNetwork = UtilitiesIXVITOR.CheckForInternetConnection();
            if (checkNetwork)
            {
                MainWindow windowHUB = new MainWindow(MainWindow.ObrobexHubStart.BIM, commandData);
                windowHUB.ShowDialog();

                if (windowHUB.SelectedItem != null)
                {
                    Family family;
                    // Loads the selected item into the project and hands the family back through
                    // the out parameter. A Succeeded result with a null family skips placement but
                    // is still returned.
                    Result resultLoad = BIMLibraryService.AddNewFamilyToProject(commandData, windowHUB.SelectedItem, out family, windowHUB.SelectedFamilyType);
                    if (resultLoad == Result.Succeeded)
                    {
                        if (family != null)
                        {
                            List<ElementId> elements = family.GetFamilySymbolIds().ToList();

                            // Take the first family type or search for Revit family type selected in modal window
                            ElementId famType = elements[0];
                            // The name search replaces the first id only on an exact,
                            // case-sensitive match of FamilySymbol.Name. With no match the type
                            // stays the first id the set enumerates.
                            if (!string.IsNullOrEmpty(windowHUB.SelectedFamilyType))
                            {
                                ISet<ElementId> candidateIds = family.GetFamilySymbolIds();
                                foreach (ElementId candidateId in candidateIds)
                                {
                                    FamilySymbol fs = family.Document.GetElement(candidateId) as FamilySymbol;
                                    if (fs.Name == windowHUB.SelectedFamilyType)
                                    {
                                        famType = fs.Id;
                                        break;
                                    }
                                }
                            }
                            FamilyInstanceZaltafen.PromptForFamilyInstancePlacementZaltafen(commandData, famType);
                        }
                    }
                    return resultLoad;
                }
                else return windowHUB.RevitResult;
            }
            else
            {
                // Without a connection the window opens on its no-connection page only to inform
                // the user, and the command is reported as Cancelled whatever happens there.
                MainWindow windowHUB = new MainWindow(MainWindow.ObrobexHubStart.NoInternetConnection, commandData);
                windowHUB.ShowDialog();
                return Result.Cancelled;
            }
        }
    }
}
