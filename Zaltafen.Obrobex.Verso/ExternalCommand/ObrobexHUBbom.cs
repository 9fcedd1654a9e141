/*
 * Ribbon command that, once UtilitiesVerso.CheckVersion passes, opens the HUB window at its BOM
 * page with the command data. It returns the window's RevitResult, so the outcome reported to
 * Revit is decided inside the window.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Windows.Forms;
using IXVITOR.Common;
using Zaltafen.Common;
using System.Windows;
using Obrobex.Revit.Addin.HUB;

namespace Zaltafen.Obrobex.Verso.ExternalCommand
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class ObrobexHUBbom : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string msg, Autodesk.Revit.DB.ElementSet elems)
        {
            if (!UtilitiesVerso.CheckVersion()) return Result.Cancelled;

            MainWindow windowHUB = new MainWindow(MainWindow.ObrobexHubStart.BOM, commandData);
            windowHUB.ShowDialog();
            return windowHUB.RevitResult;
        }
    }
}
