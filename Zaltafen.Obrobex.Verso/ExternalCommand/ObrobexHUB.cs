/*
 * Ribbon command that opens the HUB MainWindow through its parameterless constructor, with no
 * version check, no network check and no command data. It always reports Cancelled to Revit once
 * the modal window closes.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Obrobex.Revit.Addin.HUB;
using System.Windows;

namespace Zaltafen.Obrobex.Verso.ExternalCommand
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class ObrobexHUB : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string msg, Autodesk.Revit.DB.ElementSet elems)
        {
            MainWindow hubWindow = new MainWindow();
            hubWindow.ShowDialog();

            return Result.Cancelled;
        }
    }
}
