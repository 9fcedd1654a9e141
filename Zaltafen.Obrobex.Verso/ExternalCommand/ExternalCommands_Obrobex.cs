/*
 * Revit external commands, each a class implementing IExternalCommand that Revit creates and calls
 * through Execute. VersoUpdate checks the version, clears the active selection and passes the
 * command data to a ParameterCollectionWizzard, and the result of its RunUpdate becomes the
 * command result. About opens a modal window, giving it the folder of the running assembly. The
 * other commands show a fixed message in a TaskDialog titled "Verso Test" and return Succeeded
 * without touching the document. Every class declares manual transaction and regeneration modes,
 * so any model change reached from Execute must open and commit its own Transaction.
 */
using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Zaltafen.Obrobex.Verso.Common;
using Zaltafen.Revit.UI;
using Obrobex.Model;
using Obrobex.Revit.Addin.HUB;
using Obrobex.Revit.Addin.About;
using Obrobex.Revit.Addin.Settings;
using System.Windows.Forms;
using Zaltafen.Common;
using System.Security.AccessControl;
using System.IO;
using System.Reflection;
using Zaltafen.Obrobex.Verso.Models.ViewModels;
using System.Device.Location;
using Zaltafen.Revit.DB;

namespace Zaltafen.Obrobex.Verso.ExternalCommand
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class VersoUpdate : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string msg, ElementSet elems)
        {
            #region Check Version

            // When CheckVersion returns false the command ends at once and reports Succeeded
            // rather than Failed or Cancelled, so Revit shows no error and none of the later steps
            // run.
            if (UtilitiesVerso.CheckVersion() == false)
            {
                return Result.Succeeded;
            }

            #endregion

            // Clearing the selection first means the wizard starts with nothing picked, whatever
            // the user had selected before running the command.
            UIDocumentZaltafen.ClearSelection(commandData.Application.ActiveUIDocument);

            // The wizard gets the whole ExternalCommandData, which gives it the application and
            // the active document.
            ParameterCollectionWizzard parameterCollectionWizzard = new ParameterCollectionWizzard(commandData);            

            // Whatever Result RunUpdate returns, including Failed or Cancelled, goes straight back
            // to Revit.
            return parameterCollectionWizzard.RunUpdate();
            

        }
    }

    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class BillMaterialsCost : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            // The TaskDialog shows only this fixed text, and the command reports Succeeded once
            // the user closes it.
            TaskDialog dlg = new TaskDialog("Verso Test");
            dlg.MainContent = "Under Construction - Obrobex Schedule and Bill of Materials";
            dlg.Show();

            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class History : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            TaskDialog dlg = new TaskDialog("Verso Test");
            dlg.MainContent = "Under Construction - History";
            dlg.Show();

            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class About : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string msg, ElementSet elems)
        {            
            // Location is the full file path of this add-in's assembly, so GetDirectoryName strips
            // the file name and leaves its folder.
            var path = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            // The global prefix is needed because this class is also named About, which would hide
            // the Obrobex.Revit.Addin.About namespace.
            var window = new global::Obrobex.Revit.Addin.About.MainWindow(path);
            // ShowDialog blocks until the window closes, so Execute returns only after that, and
            // always with Succeeded.
            window.ShowDialog();
            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class Check4Updates : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            TaskDialog dlg = new TaskDialog("Verso Test");
            dlg.MainContent = "Under Construction - Check4Updates";
            dlg.Show();

            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class LoadXML : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            TaskDialog dlg = new TaskDialog("Verso Test");
            dlg.MainContent = "Under Construction - LoadXML";
            dlg.Show();

            return Result.Succeeded;
        }
    }

    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class CheckProjectParameters : IExternalCommand
    {
        public Result Execute(ExternalCommandData cmdData, ref string msg, ElementSet elems)
        {
            TaskDialog dlg = new TaskDialog("Verso Test");
            dlg.MainContent = "Under Construction - CheckProjectParameters";
            dlg.Show();

            return Result.Succeeded;
        }
    }
}
