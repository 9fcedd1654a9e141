/*
 * Ribbon command that, after the version check, opens the HUB window at its Support page when an
 * internet connection is found, or at its no-connection page otherwise.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using IXVITOR.Common;
using Obrobex.Revit.Addin.HUB;
using System.Windows;

namespace Zaltafen.Obrobex.Verso.ExternalCommand
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class ObrobexHUBs : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string msg, Autodesk.Revit.DB.ElementSet elems)
        {
            if (!UtilitiesVerso.CheckVersion()) return Result.Cancelled;

            bool checkNetwork = UtilitiesIXVITOR.CheckForInternetConnection();
            if (checkNetwork)
            {
                MainWindow windowHUB = new MainWindow(MainWindow.ObrobexHubStart.Support, commandData);
                windowHUB.ShowDialog();
                // Only the Support path passes the window's RevitResult on to Revit; the
                // no-connection path always returns Cancelled.
                return windowHUB.RevitResult;
            }
            else
            {
                MainWindow windowHUB = new MainWindow(MainWindow.ObrobexHubStart.NoInternetConnection, commandData);
                windowHUB.ShowDialog();
                return Result.Cancelled;
            }
        }
    }
}
