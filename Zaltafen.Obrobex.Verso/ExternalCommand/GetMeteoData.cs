/*
 * Finds the weather station nearest to the active project's site and shows its monthly temperature
 * rows in a dialog. GetMeteoData reads Data\TemperatureData.xml from beside the add-in assembly
 * into a TemperatureData object. It converts the project location's latitude and longitude to
 * degrees and ranks every station by great-circle distance. Rows in TemperatureMEANs and
 * TemperatureCLINOs whose Station1Id matches the nearest station become TemperatureVM items tagged
 * "MEAN" or "CLINO". ShowTemperature receives the station and the list through its constructor and
 * binds them to a label and a grid when its Load event fires.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Zaltafen.Common;
using Zaltafen.Obrobex.Verso.EF.Models;
using Zaltafen.Obrobex.Verso.Models.ViewModels;
using Zaltafen.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Device.Location;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Zaltafen.Obrobex.Verso.ExternalCommand
{
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    public class GetMeteoData : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string msg, ElementSet elems)
        {
            // Get Temperature
            string executingPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            string folderAddinSettings = System.IO.Path.GetDirectoryName(executingPath);
            // The path is relative to the assembly folder, so the file has to sit in a Data
            // subfolder next to the add-in DLL.
            string pathTemperature = System.IO.Path.Combine(folderAddinSettings, "Data\\TemperatureData.xml");

            // One deserialization loads the stations and both temperature tables together.
            TemperatureData tData = UtilitiesZaltafen.DeserializeXml(pathTemperature, typeof(TemperatureData)) as TemperatureData;


            // Get Station from project location
            ProjectLocation pLocation = commandData.Application.ActiveUIDocument.Document.ActiveProjectLocation;

            // SiteLocation stores angles in Revit internal units (radians), and converting to
            // degrees gives what GeoCoordinate expects, e.g. 0.9599 rad becomes about 55.0°.
            // GeoCoordinate throws ArgumentOutOfRangeException for a latitude outside ±90 or a
            // longitude outside ±180.
            double latitudeDeg = UnitZaltafen.ConvertFromAPI(UnitTypeId.Degrees, pLocation.GetSiteLocation().Latitude);
            double longitudeDeg = UnitZaltafen.ConvertFromAPI(UnitTypeId.Degrees, pLocation.GetSiteLocation().Longitude);

            GeoCoordinate projectCoord = new GeoCoordinate(latitudeDeg, longitudeDeg);
            // Each station is paired with its distance to the project in metres and the list is
            // sorted in ascending order. First takes the closest station, and an empty station
            // list throws InvalidOperationException. OrderBy is stable, so a tie keeps file order.
            var nearest = tData.Station1s
                    .Select(station => new 
                    { 
                        station, 
                        coord = new GeoCoordinate(station.Latitude, station.Longitude) 
                    })
                    .Select(e => new 
                    { 
                        e, 
                        dist = e.coord.GetDistanceTo(projectCoord) 
                    })
                    .OrderBy(e => e.dist)
                    .Select(e => new 
                    { 
                        station = e.e.station, 
                        dist = e.dist 
                    })
                    .First();

            // Find Station Temperature
            var temperatureMean = tData.TemperatureMEANs.Where(x => x.Station1Id == nearest.station.Station1Id).ToList();
            // Filtering on Station1Id keeps only the nearest station's rows, and a table with no
            // matching rows adds nothing.
            var temperatureClino = tData.TemperatureCLINOs.Where(x => x.Station1Id == nearest.station.Station1Id).ToList();


            // convert to TemperatureVM
            List<TemperatureVM> tvm = new List<TemperatureVM>();
            // MEAN rows are added before CLINO rows, which sets their order in the grid.
            foreach (var temp in temperatureMean)
            {
                // Type records which table the row came from, and the twelve month values are
                // carried over field by field.
                tvm.Add(new TemperatureVM()
                {
                    Type = "MEAN",
                    Jan = temp.Jan,
                    Feb = temp.Feb,
                    Mar = temp.Mar,
                    Apr = temp.Apr,
                    May = temp.May,
                    Jun = temp.Jun,
                    Jul = temp.Jul,
                    Aug = temp.Aug,
                    Sep = temp.Sep,
                    Oct = temp.Oct,
                    Nov = temp.Nov,
                    Dec = temp.Dec
                });
            }
            foreach (var temp in temperatureClino)
            {
                tvm.Add(new TemperatureVM()
                {
                    Type = "CLINO",
                    Jan = temp.Jan,
                    Feb = temp.Feb,
                    Mar = temp.Mar,
                    Apr = temp.Apr,
                    May = temp.May,
                    Jun = temp.Jun,
                    Jul = temp.Jul,
                    Aug = temp.Aug,
                    Sep = temp.Sep,
                    Oct = temp.Oct,
                    Nov = temp.Nov,
                    Dec = temp.Dec
                });
            }

            // A form shown with ShowDialog is hidden, not disposed, when it closes, so the using
            // block disposes it after ShowDialog returns.
            using (ShowTemperature form = new ShowTemperature(nearest.station, tvm))
            {
                form.ShowDialog();
            }

            return Result.Succeeded;
        }
    }

    public class ShowTemperature : System.Windows.Forms.Form
    {
        /// <summary>
        /// station and tvm are set only by the two-argument constructor and are read in the Load
        /// handler, so the parameterless constructor leaves them null.
        /// </summary>
        private Station1 station;
        private List<TemperatureVM> tvm;
        private DataGridView dgTemperatures;
        private Label label1;
        private Label lbStotis;
        private System.ComponentModel.IContainer components = null;

        public ShowTemperature()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() builds the controls first. The fields are assigned before Load fires,
        /// which happens only when the form is shown.
        /// </summary>
        public ShowTemperature(Station1 station, List<TemperatureVM> tvm) : this() 
        { 
            this.station = station;
            this.tvm = tvm;
        }

        private void ShowTemperature_Load(object sender, EventArgs e)
        {
            lbStotis.Text = station.StationCode + " - " + station.City + ", " + station.Country;
            // Binding a List makes the grid generate a column for each public TemperatureVM
            // property and a row for each item. A List raises no change notifications, so later
            // edits to it do not appear in the grid.
            dgTemperatures.DataSource = tvm;
        }

        /// <summary>
        /// Disposes the components container when there is one, then lets Form dispose the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid is anchored on all four sides so it resizes with the form, while the labels
        /// stay fixed above it. lbStotis holds its initial text only until Load replaces it.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgTemperatures = new DataGridView();
            this.label1 = new Label();
            this.lbStotis = new Label();
            ((ISupportInitialize)(this.dgTemperatures)).BeginInit();
            this.SuspendLayout();
            // 
            // dgTemperatures
            // 
            this.dgTemperatures.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.dgTemperatures.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgTemperatures.Location = new System.Drawing.Point(12, 51);
            this.dgTemperatures.Name = "dgTemperatures";
            this.dgTemperatures.RowTemplate.Height = 24;
            this.dgTemperatures.Size = new Size(1103, 302);
            this.dgTemperatures.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new Size(43, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "Stotis";
            // 
            // lbStotis
            // 
            this.lbStotis.AutoSize = true;
            this.lbStotis.Location = new System.Drawing.Point(62, 13);
            this.lbStotis.Name = "lbStotis";
            this.lbStotis.Size = new Size(24, 17);
            this.lbStotis.TabIndex = 1;
            this.lbStotis.Text = "aa";
            // 
            // ShowTemperature
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1127, 365);
            this.Controls.Add(this.lbStotis);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dgTemperatures);
            this.Name = "ShowTemperature";
            this.Text = "ShowTemperature";
            this.Load += new EventHandler(this.ShowTemperature_Load);
            ((ISupportInitialize)(this.dgTemperatures)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
