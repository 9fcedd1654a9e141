/*
 * Runs the GetMeteoData command on a project whose site lies in central Prague and reads the modal
 * ShowTemperature form it opens. The site is set inside a transaction, in radians as SiteLocation
 * takes it. A WinForms timer started before Execute ticks in the form's message loop, takes the
 * station label and the grid's rows, and closes the form so that Execute can return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using Zaltafen.Obrobex.Verso.ExternalCommand;
using Zaltafen.Obrobex.Verso.Models.ViewModels;

namespace Addin.Tests
{
    public class MeteoDataTests
    {
        [Fact]
        public void GetMeteoData_ShowsTheNearestStationWithItsMeanAndClinoTemperatures()
        {
            // A project in Prague's centre: Praha-Ruzyne is the nearest station of the shipped data.
            var application = new Autodesk.Revit.ApplicationServices.Application();
            var document = new Document("Project1", false, application);
            using (var transaction = new Transaction(document, "site"))
            {
                transaction.Start();
                // 50.08° × π / 180 ≈ 0.874 rad; 14.42° gives about 0.252 rad.
                document.SiteLocation.Latitude = 50.08 * Math.PI / 180;
                document.SiteLocation.Longitude = 14.42 * Math.PI / 180;
                transaction.Commit();
            }
            var commandData = new ExternalCommandData(new UIApplication(application) { ActiveUIDocument = new UIDocument(document) });

            // The form is modal: a timer ticking in its message loop reads it and closes it.
            string station = null;
            List<TemperatureVM> rows = null;
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<ShowTemperature>().FirstOrDefault();
                // Ticks that come before the form is open do nothing and leave the timer running.
                if (form == null) return;
                // Stopped first, so no later tick reads the form while it closes.
                timer.Stop();
                station = form.Controls["lbStotis"].Text;
                rows = (List<TemperatureVM>)((DataGridView)form.Controls["dgTemperatures"]).DataSource;
                form.Close();
            };
            timer.Start();
            string message = "";

            Result result = new GetMeteoData().Execute(commandData, ref message, new ElementSet());

            Assert.Equal(Result.Succeeded, result);
            Assert.Equal("11518 - Praha-Ruzyne, Czech Republic", station);
            // The grid's rows are the view models themselves, one per temperature type, in this
            // order.
            Assert.Equal(new[] { "MEAN", "CLINO" }, rows.Select(r => r.Type));
        }
    }
}
