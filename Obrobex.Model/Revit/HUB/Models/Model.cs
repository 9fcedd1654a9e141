/*
 * Plain data types for a catalogue of families and for the screens that pick from it. A database
 * object holds the Family list. Each Family carries grouping values (category, model, series),
 * descriptive values shown in grids, a Path and per-family grid settings. For display the families
 * are grouped into CategoryFVM and ModelFVM entries, and each ModelFVM routes its one GridData
 * table to whichever of five grid properties matches its table name. XmlSerialization attributes
 * shape how the grid parameter list is written as XML.
 */
using Autodesk.Revit.DB;
using Obrobex.Model.Revit.HUB.Models;
using Obrobex.RevitAddin.PCW;
using Zaltafen.Common;
using Zaltafen.Revit;
using System;
using System.Collections.Generic;
using System.Data;
using System.Xml.Serialization;

namespace Obrobex.Model.Revit.HUB.Models
{
    public class Family
    {
        public SilencerParameters Parameters { get; set; }
        //Platform-Parameters
        public string GridType { get; set; }

        //General-Parameters
        public string Manufacturer { get; set; }
        public string URL { get; set; }
        public Double CostPerQuantity { get; set; }
        public string Currency { get; set; }
        public string QuantityType { get; set; }

        //PartType-Parameters
        public string Model { get; set; }
        public string Category { get; set; }
        public string Series { get; set; }
        public string HEType { get; set; }
        public int UnitSize { get; set; }
        public string DuctConnection { get; set; }

        //PartInfo-Parameters
        public string CoilType { get; set; }
        public string InspectionSide { get; set; }
        public string AirFilter { get; set; }
        public string Control { get; set; }
        public string Exchanger { get; set; }
        public string Description { get; set; }
        public string Options { get; set; }
        public string Path { get; set; }
        public string Picture { get; set; }

        /// <summary>
        /// Takes the text after the last "?f=" in Path and drops its final four characters, so
        /// "...?f=Unit.rfa" gives "Unit". If "?f=" is absent, LastIndexOf gives -1 and the text
        /// starts at index 2 of Path. A remainder under four characters throws.
        /// </summary>
        internal string GetFamily() => Path.Substring(this.Path.LastIndexOf("?f=") + 3).Substring(0, Path.Substring(this.Path.LastIndexOf("?f=") + 3).Length - 4);
        /// <summary>
        /// Applies the same trimming as GetFamily, but to the "filename" parameter read from Path,
        /// so its last four characters (such as an extension) are dropped.
        /// </summary>
        internal string GetFamilyFromFileName() { string fileName = UtilitiesZaltafen.GetUrlParameter(this.Path, "filename"); return fileName.Substring(0, fileName.Length - 4); }
    }
    public class SilencerParameters 
        {
         /// <summary>
         /// Each list item is written as a "Parameter" element inside the ShowGridParameters
         /// element.
         /// </summary>
         [XmlArrayItem("Parameter", IsNullable = false)]
            public List<string> ShowGridParameters { get; set; }
            public string URL { get; set; }
            }
    public class SilencerParameter
        {
            public string Parameter { get; set; }
        }

    public class FamilyViewModel
    {      
        public List<CategoryFVM> Categories { get; set; }
    }
    public class CategoryFVM
    {
        public string Category { get; set; }
        public List<ModelFVM> Models { get; set; }
        public override string ToString()
        {
            return "Category: " + Category;
        }
    }
    public class ModelFVM
    {
        public string Category { get; set; }
        public string Model { get; set; }
        public DataTable GridData { get; set; }
        /// <summary>
        /// The selection screen's detail grids: GridData is offered to the grid of its families'
        /// GridType (its table name; empty for the Default grid), the other grids get null.
        /// </summary>
        public DataTable DefaultData => Data("");
        public DataTable AData => Data("A");
        public DataTable A1Data => Data("A1");
        public DataTable SData => Data("S");
        public DataTable DData => Data("D");
        /// <summary>
        /// Uses an exact, case-sensitive match on TableName, so a table named "A1" appears only in
        /// A1Data, not in AData. GridData must be set before any of these getters is read.
        /// </summary>
        private DataTable Data(string gridType) => GridData.TableName == gridType ? GridData : null;
        public override string ToString()
        { 
            return "Model: " + this.Model; 
        }
    }
    public class FamilyFVM
    {
        public Family Family { get; set; }
        public string Exchanger { get; set; }
        public string Control { get; set; }
        public string AirFilter { get; set; }
        public string InspectionSide { get; set; }
        public string CoilType { get; set; }
        public int UnitSize { get; set; }
        public string HEType { get; set; }

    }
    public class VersoBIMobjectDatabase
    {
        public List<Family> Families { get; set; }
    }

}
