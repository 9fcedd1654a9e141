/*
 * Ribbon command that stops with Cancelled when UtilitiesVerso.CheckVersion fails. Otherwise it
 * hands the command data to ParameterCollectionWizzard and returns whatever its Run reports to
 * Revit.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using IXVITOR.Common;

namespace Zaltafen.Obrobex.Verso.ExternalCommand
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    public class LaunchVerso : IExternalCommand
    {
        public Autodesk.Revit.UI.Result Execute(ExternalCommandData commandData, ref string msg, Autodesk.Revit.DB.ElementSet elems)
        {

            if (!UtilitiesVerso.CheckVersion()) return Result.Cancelled;

            ParameterCollectionWizzard pcw = new ParameterCollectionWizzard(commandData);

            return pcw.Run();
        }
    }

}
