/*
 * Ribbon command that opens the settings MainWindow on the current LocalApplicationDataKV.Settings
 * object and always reports Cancelled once the dialog closes. Whatever the window does with the
 * settings happens inside it.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Obrobex.Model.Config;
using Obrobex.Revit.Addin.Settings;
using System.Windows;

namespace Zaltafen.Obrobex.Verso.ExternalCommand
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    class Settings : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var settings = LocalApplicationDataKV.Settings;

            MainWindow window = new MainWindow(settings);
            window.ShowDialog();

            return Result.Cancelled;
        }
    }
}
