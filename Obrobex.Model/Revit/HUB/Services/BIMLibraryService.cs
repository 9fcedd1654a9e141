/*
 * Connects a Revit add-in to an online family library and to the open project. Library listings
 * are fetched as XML over HTTP and turned either into a flat collection of families or into
 * category and model groups with DataTable grids, some of whose rows come from a downloaded
 * comma-separated type file. Download methods save a .rfa file, and optionally a .txt type file,
 * to a local TMP folder. They then load it into the document through a transaction helper, record
 * a Downloaded entry for the loaded type and delete the temporary file. Other methods read saved
 * history files, check whether a family is already loaded, and total quantities and prices of
 * matching types placed in the project.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Obrobex.Model.Config;
using Obrobex.Model.Config.Models.Translations;
using Obrobex.Model.Log;
using Obrobex.Model.Revit.HUB.Models;
using Obrobex.Model.Revit.HUB.ViewData;
using Obrobex.Model.Revit.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using Autodesk.Revit.UI.Selection;
using System.Globalization;
using Zaltafen.Common;
using Family = Obrobex.Model.Revit.HUB.Models.Family;
using FamilyZaltafen = Zaltafen.Revit.DB.FamilyZaltafen;
using DocumentZaltafen = Zaltafen.Revit.DB.DocumentZaltafen;
using FilteredElementCollectorZaltafen = Zaltafen.Revit.DB.FilteredElementCollectorZaltafen;
using LocationCurveZaltafen = Zaltafen.Revit.DB.LocationCurveZaltafen;
using ParameterZaltafen = Zaltafen.Revit.DB.ParameterZaltafen;
using UnitZaltafen = Zaltafen.Revit.DB.UnitZaltafen;
using MicrosoftVisualBasicFileIO = Microsoft.VisualBasic.FileIO;

namespace Obrobex.Model.Revit.HUB.Services
{
    /// <summary>
    /// Every member is static. The AddNewFamilyToProject overloads load without checking for an
    /// existing family. AddFamily2Project checks first, and FamilyIsInDocument offers the same
    /// check on its own.
    /// </summary>
    public class BIMLibraryService
    {
        /// <summary>
        /// Created once when the type is initialised and shared by all calls. It supplies the title
        /// and the two text fragments of the family-exists dialog.
        /// </summary>
        static HubBimLibraryTranslation bimLibraryTranslation = new HubBimLibraryTranslation();
        /// <summary>
        /// Supplies the title and text of the dialog shown when any download in this class throws.
        /// </summary>
        static NoInternetConnectionTranslation noInternetTranslation = new NoInternetConnectionTranslation();

        /// <summary>
        /// Builds one HUBHistoryData per file in the Log folder. Category, family and type, action
        /// and date are copied from the deserialized History so a grid can bind to flat properties,
        /// while LogHistory keeps the full record.
        /// </summary>
        public static ObservableCollection<HUBHistoryData> GetHistoryData(ExternalCommandData commandData)
        {
            ObservableCollection<HUBHistoryData> retCollection = new ObservableCollection<HUBHistoryData>();
            
            // Get history
            string path = LocalApplicationDataKV.GetFilePathVersoRevit("Log", "", false);
            // Every file in the folder is taken, whatever its extension; an empty folder gives an
            // empty collection.
            string[] arrXml = Directory.GetFiles(path);
            // Sorted descending by full path string, so files whose names sort later appear first
            // in the list.
            arrXml = arrXml.OrderByDescending(x => x).ToArray();
            foreach(string item in arrXml)
            {
                // If the file does not deserialize to a History, the as cast gives null and the
                // next line throws on its properties, ending the whole method.
                History logHistory = UtilitiesZaltafen.DeserializeXml(item, typeof(History)) as History;
                retCollection.Add(new HUBHistoryData() { LogHistory = logHistory, Category = logHistory.Category, FamilyAndType = logHistory.FamilyAndType, ActionType = logHistory.ActionType, Date = logHistory.Date });
            }

            return retCollection;
        }

        /// <summary>
        /// Returns true when the document already holds a Family that the helper matches to the
        /// item's family name. The family-exists dialog is shown with every true result, so a
        /// caller gets both the prompt and the answer.
        /// </summary>
        public static bool FamilyIsInDocument(ExternalCommandData commandData, Family item)
        {
            string familyName = item.GetFamily();
            Document doc = DocumentZaltafen.GetDocument(commandData);
            List<Element> elements = FilteredElementCollectorZaltafen.GetOfClass(doc, typeof(Autodesk.Revit.DB.Family), familyName);
            // Find familyName
            if(elements.Count > 0)
            {
                // Notify user if family is loaded
                TaskDialog.Show(bimLibraryTranslation.NotificationFamilyExistsTitle, bimLibraryTranslation.NotificationFamilyExists1 + " " + familyName + " " + bimLibraryTranslation.NotificationFamilyExists2);
                return true;
            }
            return false;
        }

        /// <summary>
        /// With a non-empty familyType, a name match is not enough: one of the family's types must
        /// be named exactly familyType, compared with the case-sensitive ordinal ==. For example, a
        /// loaded family with only type 'Size 1' and familyType 'Size 2' gives false and no dialog.
        /// With a null or empty familyType it behaves like the two-argument overload.
        /// </summary>
        public static bool FamilyIsInDocument(ExternalCommandData commandData, Family item, string familyType)
        {
            string familyName = null;
            // Both branches take the same family name from the item, so familyType does not change
            // the lookup name.
            if(!string.IsNullOrEmpty(familyType))
            {
                familyName = item.GetFamily();
            }
            else
            {
                familyName = item.GetFamily();
            }

            Document doc = DocumentZaltafen.GetDocument(commandData);
            List<Element> elements = FilteredElementCollectorZaltafen.GetOfClass(doc, typeof(Autodesk.Revit.DB.Family), familyName);
            // Find familyName
            if(elements.Count > 0)
            {
                if(!string.IsNullOrEmpty(familyType))
                {
                    // Every Family returned for the name is scanned, so the search continues
                    // across several families before giving false.
                    foreach(Autodesk.Revit.DB.Family family in elements)
                    {
                        var symbolIds = family.GetFamilySymbolIds();
                        foreach(ElementId symbolId in symbolIds)
                        {
                            FamilySymbol familySymbol = family.Document.GetElement(symbolId) as FamilySymbol;
                            if(familySymbol.Name == familyType)
                            {
                                // Notify user if family is loaded
                                TaskDialog.Show(bimLibraryTranslation.NotificationFamilyExistsTitle, bimLibraryTranslation.NotificationFamilyExists1 + " " + familyName + " " + bimLibraryTranslation.NotificationFamilyExists2);
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    // Notify user if family is loaded
                    TaskDialog.Show(bimLibraryTranslation.NotificationFamilyExistsTitle, bimLibraryTranslation.NotificationFamilyExists1 + " " + familyName + " " + bimLibraryTranslation.NotificationFamilyExists2);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Downloads the item's .rfa from item.Path into TMP, loads it, logs the first type as
        /// Downloaded and deletes the temporary file. Failed is returned only when the download
        /// throws. A load that leaves revitFamily null still returns Succeeded, so callers must
        /// test revitFamily.
        /// </summary>
        public static Result AddNewFamilyToProject(ExternalCommandData commandData, Family item, out Autodesk.Revit.DB.Family revitFamily)
        {
            string familyName = item.GetFamily();
            revitFamily = null;
            Document doc = DocumentZaltafen.GetDocument(commandData);
            // GetFileName strips any folder part the family name contains: a name 'Units/AHU 1'
            // yields 'AHU 1.rfa'.
            string fileName = Path.GetFileName(familyName + ".rfa");
            string path = LocalApplicationDataKV.GetFilePathVersoRevit("TMP", fileName, true);
            try
            {
                using(WebClient webClient = new WebClient())
                {
                    webClient.DownloadFile(item.Path, path);
                }
            }
            catch(Exception)
            {
                // Any exception during the download, not only a lost connection, is reported with
                // the no-internet dialog.
                TaskDialog.Show(noInternetTranslation.NotificationNoInternetTitle, noInternetTranslation.NotificationNoInternet);
                return Result.Failed;
            }

            // revitFamily is passed by ref; it stays null here unless the helper sets it to a
            // loaded family.
            FamilyZaltafen.LoadWithTransaction(doc, path, ref revitFamily);
            if(revitFamily != null)
            {
                List<ElementId> list = revitFamily.GetFamilySymbolIds().ToList();
                if(list != null && list.Count > 0)
                {
                    // Only the first type of the loaded family is logged, even when the family has
                    // several.
                    FamilySymbol firstSymbol = revitFamily.Document.GetElement(list[0]) as FamilySymbol;
                    kvLogService.Write(path, firstSymbol, ActionTypeEnum.Downloaded);
                }
            }
            // Delete file
            File.Delete(path);
            return Result.Succeeded;
        }

        /// <summary>
        /// Works like the three-argument overload, but a given familyType also triggers a download
        /// of the type file from item.Parameters.URL and is handed to the load helper. Each loaded
        /// type named familyType is then logged instead of the first type. A failure of either
        /// download returns Failed before anything is loaded.
        /// </summary>
        public static Result AddNewFamilyToProject(ExternalCommandData commandData, Family item, out Autodesk.Revit.DB.Family revitFamily, string familyType)
        {
            string familyName = null;
            if(!string.IsNullOrEmpty(familyType))
            {
                familyName = item.GetFamily();
            }
            else
            {
                familyName = item.GetFamily();
            }

            revitFamily = null;
            Document doc = DocumentZaltafen.GetDocument(commandData);
            string fileName = Path.GetFileName(familyName + ".rfa");
            string path = LocalApplicationDataKV.GetFilePathVersoRevit("TMP", fileName, true);
            try
            {
                using(WebClient webClient = new WebClient())
                {
                    webClient.DownloadFile(item.Path, path);
                }
            }
            catch(Exception)
            {
                TaskDialog.Show(noInternetTranslation.NotificationNoInternetTitle, noInternetTranslation.NotificationNoInternet);
                return Result.Failed;
            }

            string pathFamilyType = null;
            if(!string.IsNullOrEmpty(familyType))
            {
                // The .txt gets the same base name as the .rfa in the same folder, which is how
                // Revit pairs a type catalog with its family file.
                string typeName = Path.GetFileName(familyName + ".txt");
                pathFamilyType = LocalApplicationDataKV.GetFilePathVersoRevit("TMP", typeName, true);
                try
                {
                    using(WebClient webClient = new WebClient())
                    {
                        webClient.DownloadFile(item.Parameters.URL, pathFamilyType);
                    }
                }
                catch(Exception)
                {
                    TaskDialog.Show(noInternetTranslation.NotificationNoInternetTitle, noInternetTranslation.NotificationNoInternet);
                    return Result.Failed;
                }
            }

            FamilyZaltafen.LoadWithTransaction(doc, path, ref revitFamily, familyType);
            if(revitFamily != null)
            {
                // list is read only in the else branch below, where no type name was requested.
                List<ElementId> list = revitFamily.GetFamilySymbolIds().ToList();
                if(!string.IsNullOrEmpty(familyType))
                {
                    var symbolIds = revitFamily.GetFamilySymbolIds();
                    foreach(ElementId symbolId in symbolIds)
                    {
                        FamilySymbol familySymbol = revitFamily.Document.GetElement(symbolId) as FamilySymbol;
                        // Type names are compared with ==, so a difference in case means nothing
                        // is logged.
                        if(familySymbol.Name == familyType)
                        {
                            kvLogService.Write(path, familySymbol, ActionTypeEnum.Downloaded);
                        }
                    }
                }
                else if(list != null && list.Count > 0)
                {
                    FamilySymbol firstSymbol = revitFamily.Document.GetElement(list[0]) as FamilySymbol;
                    kvLogService.Write(path, firstSymbol, ActionTypeEnum.Downloaded);
                }
            }
            // Delete file
            File.Delete(path);
            // pathFamilyType stays null when no type was requested, so only the .rfa is deleted
            // then.
            if(!string.IsNullOrEmpty(pathFamilyType))
            {
                File.Delete(pathFamilyType);
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Checks for a loaded family with the same name first. If one is found, it shows the
        /// family-exists dialog and returns Failed without downloading. Otherwise it follows the
        /// same download, load, log and delete steps as AddNewFamilyToProject.
        /// </summary>
        public static Result AddFamily2Project(ExternalCommandData commandData, Family item, out Autodesk.Revit.DB.Family revitFamily)
        {
            string familyName = item.GetFamily();
            revitFamily = null;
            Document doc = DocumentZaltafen.GetDocument(commandData);

            // Find familyName
            var elements = FilteredElementCollectorZaltafen.GetOfClass(doc, typeof(Autodesk.Revit.DB.Family), familyName);
            if(elements.Count > 0)
            {
                // Notify user if family is loaded
                TaskDialog.Show(bimLibraryTranslation.NotificationFamilyExistsTitle, bimLibraryTranslation.NotificationFamilyExists1 + " " + familyName + " " + bimLibraryTranslation.NotificationFamilyExists2);
                return Result.Failed;
            }
            else
            {

                // Download file to temp
                string fileName = Path.GetFileName(familyName + ".rfa");
                string path = LocalApplicationDataKV.GetFilePathVersoRevit("TMP", fileName, true);
                try
                {
                    using(WebClient webClient = new WebClient())
                    {
                        webClient.DownloadFile(item.Path, path);
                    }
                }
                catch(Exception)
                {
                    TaskDialog.Show(noInternetTranslation.NotificationNoInternetTitle, noInternetTranslation.NotificationNoInternet);
                    return Result.Failed;
                }

                // With a null document the load is skipped and revitFamily stays null, yet the
                // file is still deleted and Succeeded returned.
                if(doc != null)
                {
                    FamilyZaltafen.LoadWithTransaction(doc, path, ref revitFamily);

                    if(revitFamily != null)
                    {
                        List<ElementId> list = revitFamily.GetFamilySymbolIds().ToList();


                        if(list != null && list.Count > 0)
                        {
                            FamilySymbol firstSymbol = revitFamily.Document.GetElement(list[0]) as FamilySymbol;
                            kvLogService.Write(path, firstSymbol, ActionTypeEnum.Downloaded);
                        }
                    }
                }
                // Delete file
                File.Delete(path);
                return Result.Succeeded;
            }
        }

        /// <summary>
        /// Fetches the listing from the address in FAMILY_LIST_URL, or a built-in address when the
        /// variable is unset. It deserializes the listing as VersoBIMobjectDatabase and copies its
        /// families in listing order. On a download error it returns an empty collection with
        /// ErrorMessage set; on success ErrorMessage is null.
        /// </summary>
        public static ObservableCollection<Family> GetLibraryData(ExternalCommandData commandData, out string ErrorMessage)
        {
            ErrorMessage = null;
            ObservableCollection<Family> retCollection = new ObservableCollection<Family>();

            string Content = "";
            // Setting FAMILY_LIST_URL changes the listing address for every call without
            // rebuilding.
            string url = Environment.GetEnvironmentVariable("FAMILY_LIST_URL") ?? @"http://library.example/Update/Revit/FamilyList.php";
            try
            {
                using(WebClient webClient = new WebClient())
                using(System.IO.Stream str = webClient.OpenRead(url))
                using(System.IO.StreamReader rd = new System.IO.StreamReader(str))
                {
                    // The whole response is read into memory as one string before parsing.
                    Content = rd.ReadToEnd();
                }
            }
            catch(System.Net.WebException)
            {
                // WebException and every other exception set the same message, so the caller
                // cannot tell a network fault from another failure.
                ErrorMessage = "No internet connection";
                return retCollection;
            }
            catch(Exception)
            {
                ErrorMessage = "No internet connection";
                return retCollection;
            }

            // Deserialization sits outside the try, so a malformed listing throws to the caller
            // rather than setting ErrorMessage.
            var bimLibrary = UtilitiesZaltafen.DeserializeXml(typeof(VersoBIMobjectDatabase), Content) as VersoBIMobjectDatabase;

            foreach(var item in bimLibrary.Families)
            {
                retCollection.Add(item);
            }
            return retCollection;
        }

        /// <summary>
        /// Builds one CategoryFVM per distinct category, each with one ModelFVM per distinct model
        /// in it, both sorted, and gives each model a DataTable grid. It fetches the same listing
        /// as GetLibraryData with the same error handling. If a per-model type file cannot be
        /// downloaded, it returns null rather than an empty list.
        /// </summary>
        public static List<CategoryFVM> GetLibraryDataVM(ExternalCommandData commandData, out string ErrorMessage)
        {
            ErrorMessage = null;
            List<CategoryFVM> retCollection = new List<CategoryFVM>();

            string Content = "";
            string url = Environment.GetEnvironmentVariable("FAMILY_LIST_URL") ?? @"http://library.example/Update/Revit/FamilyList.php";
            try
            {
                using(WebClient webClient = new WebClient())
                using(System.IO.Stream str = webClient.OpenRead(url))
                using(System.IO.StreamReader rd = new System.IO.StreamReader(str))
                {
                    Content = rd.ReadToEnd();
                }
            }
            catch(System.Net.WebException)
            {
                ErrorMessage = "No internet connection";
                return retCollection;
            }
            catch(Exception)
            {
                ErrorMessage = "No internet connection";
                return retCollection;
            }

            var bimLibrary = UtilitiesZaltafen.DeserializeXml(typeof(VersoBIMobjectDatabase), Content) as VersoBIMobjectDatabase;
            // OrderBy on strings uses the default comparer, so category order follows the current
            // culture.
            List<string> categories = bimLibrary.Families.Select(x => x.Category).Distinct().OrderBy(x => x).ToList();

            // This fixed format makes Weight values with '.' decimals parse alike under any
            // regional setting, so '12.3456' reads as 12.3456 even where ',' is the decimal
            // separator.
            NumberFormatInfo provider = new NumberFormatInfo();
            provider.NumberDecimalSeparator = ".";
            provider.NumberGroupSeparator = ",";
            foreach(string category in categories)
            {
                CategoryFVM newCategory = new CategoryFVM();
                newCategory.Category = category;
                newCategory.Models = new List<ModelFVM>();
                // Models are grouped within the category only, so one model name under two
                // categories yields two ModelFVM entries.
                List<string> models = bimLibrary.Families.Where(x => x.Category == category).Select(x => x.Model).Distinct().OrderBy(x => x).ToList();
                foreach(string model in models)
                {
                    ModelFVM newModel = new ModelFVM();
                    newModel.Category = category;
                    newModel.Model = model;
                    newModel.GridData = new DataTable();

                    List<Family> families = bimLibrary.Families.Where(x => x.Category == category && x.Model == model).ToList();
                    // families is never empty here, because models come from the same list. The
                    // first family decides the layout for the whole group: a null Parameters gives
                    // fixed columns, otherwise the columns are named by its ShowGridParameters.
                    if(families.Count > 0)
                    {
                        if(families[0].Parameters == null)
                        {
                            // In the fixed layout there is one row per family in the group, and
                            // each property is written as text through ToString, so a null
                            // reference property throws.
                            newModel.GridData.Columns.Add("Series");
                            newModel.GridData.Columns.Add("HEType");
                            newModel.GridData.Columns.Add("UnitSize");
                            newModel.GridData.Columns.Add("CoilType");
                            newModel.GridData.Columns.Add("InspectionSide");
                            newModel.GridData.Columns.Add("AirFilter");
                            newModel.GridData.Columns.Add("Control");
                            newModel.GridData.Columns.Add("Exchanger");
                            newModel.GridData.Columns.Add("Category");
                            newModel.GridData.Columns.Add("Model");
                            newModel.GridData.Columns.Add("Options");
                            newModel.GridData.Columns.Add("Description");
                            newModel.GridData.Columns.Add("CostPerQuantity");
                            newModel.GridData.Columns.Add("Picture");
                            // _Family is typed as Family, unlike the string columns, so a selected
                            // row leads back to its library entry.
                            newModel.GridData.Columns.Add("_Family", typeof(Family));

                            foreach(Family item in families)
                            {
                                DataRow dr = newModel.GridData.NewRow();
                                dr["Series"] = item.Series.ToString();
                                dr["HEType"] = item.HEType.ToString();
                                dr["UnitSize"] = item.UnitSize.ToString();
                                dr["CoilType"] = item.CoilType.ToString();
                                dr["InspectionSide"] = item.InspectionSide.ToString();
                                dr["AirFilter"] = item.AirFilter.ToString();
                                dr["Control"] = item.Control.ToString();
                                dr["Exchanger"] = item.Exchanger.ToString();
                                dr["Category"] = item.Category.ToString();
                                dr["Model"] = item.Model.ToString();
                                dr["Options"] = item.Options.ToString();
                                dr["Description"] = item.Description.ToString();
                                dr["CostPerQuantity"] = item.CostPerQuantity.ToString();
                                dr["Picture"] = item.Picture.ToString();
                                dr["_Family"] = item;

                                newModel.GridData.Rows.Add(dr);
                            }
                        }
                        else
                        {
                            // Columns follow ShowGridParameters order, then come the fixed
                            // Category, Model, Picture, _Family and _FamilyType columns. A
                            // repeated name, including one of the fixed names, makes Columns.Add
                            // throw DuplicateNameException.
                            for(int i = 0; i < families[0].Parameters.ShowGridParameters.Count; i++)
                            {
                                newModel.GridData.Columns.Add(families[0].Parameters.ShowGridParameters[i]);
                            }
                            newModel.GridData.Columns.Add("Category");
                            newModel.GridData.Columns.Add("Model");
                            newModel.GridData.Columns.Add("Picture");
                            newModel.GridData.Columns.Add("_Family", typeof(Family));
                            newModel.GridData.Columns.Add("_FamilyType");

                            // The type file is stored as the model name plus .txt in TMP, so
                            // models with the same name share one local path.
                            string path = LocalApplicationDataKV.GetFilePathVersoRevit("TMP", Path.GetFileName(families[0].Model + ".txt"), true);
                            try
                            {

                                using(WebClient webClient = new WebClient())
                                {
                                    // Only families[0].Parameters.URL is fetched. Every row of
                                    // this grid comes from that one file and points at
                                    // families[0], so other families in the group add no rows.
                                    webClient.DownloadFile(families[0].Parameters.URL, path);
                                }
                            }
                            catch(Exception)
                            {
                                // Unlike the listing download, this failure shows a dialog and
                                // returns null for the whole result, discarding the categories
                                // built so far.
                                TaskDialog.Show(noInternetTranslation.NotificationNoInternetTitle, noInternetTranslation.NotificationNoInternet);
                                return null;
                            }

                            newModel.GridData.TableName = families[0].GridType;
                            using(MicrosoftVisualBasicFileIO.TextFieldParser parser = new MicrosoftVisualBasicFileIO.TextFieldParser(path))
                            {
                                // TextFieldParser handles quoted fields by default, so a comma
                                // inside quotes stays within one field.
                                parser.TextFieldType = MicrosoftVisualBasicFileIO.FieldType.Delimited;
                                parser.SetDelimiters(new string[] { "," });

                                int counterLine = 0;
                                Dictionary<string, int> columnIndexes = new Dictionary<string, int>();
                                while(!parser.EndOfData)
                                {
                                    counterLine++;
                                    //Process row
                                    string[] fields = parser.ReadFields();
                                    // The first line is the header; every later line is a data
                                    // row.
                                    if(counterLine == 1)
                                    {
                                        for(int i = 0; i < fields.Length; i++)
                                        {
                                            // Only the part before the first '#' names the column,
                                            // so a header 'Width#x' maps to 'Width'. Headers not
                                            // in ShowGridParameters are ignored, and a name
                                            // repeated in the header makes Dictionary.Add throw.
                                            var parameter = fields[i].Split('#');
                                            if(families[0].Parameters.ShowGridParameters.Contains(parameter[0]))
                                            {
                                                columnIndexes.Add(parameter[0], i);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        DataRow dr = newModel.GridData.NewRow();
                                        // Grid columns with no matching header stay DBNull in
                                        // every row. A row shorter than a mapped index throws
                                        // IndexOutOfRangeException.
                                        foreach(KeyValuePair<string, int> col in columnIndexes)
                                        {
                                            // Weight is parsed with the fixed format and rounded
                                            // to two places, so '12.3456' becomes 12.35. It is
                                            // written back with the current culture's separator,
                                            // and a non-numeric value throws FormatException.
                                            if(col.Key == "Weight")
                                            {
                                                double weight = Convert.ToDouble(fields[col.Value], provider);
                                                weight = Math.Round(weight, 2);
                                                dr[col.Key] = weight.ToString();
                                            }
                                            else
                                            {
                                                dr[col.Key] = fields[col.Value];
                                            }

                                        }
                                        dr["_Family"] = families[0];
                                        // The first field of each row, whatever its header, is
                                        // kept as _FamilyType.
                                        dr["_FamilyType"] = fields[0];

                                        dr["Category"] = families[0].Category;
                                        dr["Model"] = families[0].Model;
                                        dr["Picture"] = families[0].Picture;

                                        newModel.GridData.Rows.Add(dr);
                                    }
                                }
                            }
                        }
                    }
                    // The model is added even if its grid has no rows.
                    newCategory.Models.Add(newModel);
                }
                retCollection.Add(newCategory);
            }
            return retCollection;
        }

        /// <summary>
        /// Flattens the folders into one row per symbol of each file's family, appending to result
        /// rather than replacing it, so repeated calls accumulate rows. Family is the file name
        /// without its last extension, so 'AHU.v2.rfa' gives 'AHU.v2'. A file name with no '.'
        /// makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        public static void GetLibraryData(ref ObservableCollection<HUBBIMLibraryData> result, List<kvFolder> folders)
        {
            foreach(kvFolder folder in folders)
            {
                foreach(kvFile file in folder.Files)
                {
                    foreach(kvSymbol symbol in file.Family.Symbols)
                    {
                        result.Add(new HUBBIMLibraryData()
                        {
                            Category = file.Family.Category,
                            Description = symbol.Description,
                            FamilyAndType = file.Family.Name + " - " + symbol.Name,
                            Family = file.Name.Substring(0, file.Name.LastIndexOf('.')),
                            Symbol = symbol.Name,
                            FullUrl = file.FullUrl,
                            Model = symbol.Model
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when model contains any criterion as a case-sensitive ordinal substring; an
        /// empty criterion therefore matches every model. Any exception, such as a null blm,
        /// Criterias or model, is swallowed and gives false, as does an empty criteria list.
        /// </summary>
        private static bool CheckModel(BimLibraryModels blm, string model)
        {
            try
            {
                foreach(string criteria in blm.Criterias)
                {
                    if(model.Contains(criteria))
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Collects type elements of mechanical equipment, duct, duct fitting and duct accessory
        /// categories whose manufacturer and URL match fixed values. It then computes quantity and
        /// price from placed instances or duct lengths, and returns only the types actually used.
        /// </summary>
        public static ObservableCollection<HUBBIMLibraryData> GetProjectData(ExternalCommandData commandData)
        {
            ObservableCollection<HUBBIMLibraryData> rows = new ObservableCollection<HUBBIMLibraryData>();
            List<ElementFilter> categoryFilters = new List<ElementFilter>();
            categoryFilters.Add(
              new ElementCategoryFilter(BuiltInCategory.OST_MechanicalEquipment));
            categoryFilters.Add(
              new ElementCategoryFilter(BuiltInCategory.OST_DuctCurves));
            categoryFilters.Add(
              new ElementCategoryFilter(BuiltInCategory.OST_DuctFitting));

            LogicalOrFilter multiCategoryFilter =
              new LogicalOrFilter(categoryFilters);

            LogicalAndFilter findTypeFilter = new LogicalAndFilter(new ElementIsElementTypeFilter(), multiCategoryFilter);

            Document doc = commandData.Application.ActiveUIDocument.Document;
            // Only type elements are collected. Categories are tested per element below, and that
            // test is where duct accessories are included.
            FilteredElementCollector collector = new FilteredElementCollector(doc).WherePasses(new ElementIsElementTypeFilter());
            foreach(Element elem in collector)
            {
                if(elem.Category != null && (elem.Category.Id.IntegerValue == (int) BuiltInCategory.OST_MechanicalEquipment
                    || elem.Category.Id.IntegerValue == (int) BuiltInCategory.OST_DuctFitting
                    || elem.Category.Id.IntegerValue == (int) BuiltInCategory.OST_DuctCurves
                    || elem.Category.Id.IntegerValue == (int) BuiltInCategory.OST_DuctAccessory))
                {
                    string manufacturer = (string) ParameterZaltafen.Get(elem, BuiltInParameter.ALL_MODEL_MANUFACTURER);

                    // The manufacturer must match exactly, including case; types from other makers
                    // are skipped.
                    if(manufacturer == "Obrobex")
                    {
                        string typeUrl = (string) ParameterZaltafen.Get(elem, BuiltInParameter.ALL_MODEL_URL);

                        // A type with no URL, or whose URL lacks the fixed fragment, is skipped
                        // even when the manufacturer matches.
                        if(typeUrl == null || typeUrl.IndexOf(".obrobex.") == -1)
                        {
                            continue;
                        }

                        string revitModel = (string) ParameterZaltafen.Get(elem, BuiltInParameter.ALL_MODEL_MODEL);

                        string familyAndType = elem.Name;
                        // Family types are shown as 'Family - Type', while system types such as
                        // duct types keep their own name.
                        if(elem is FamilySymbol elemType)
                        {
                            familyAndType = elemType.Family.Name + " - " + elemType.Name;
                        }

                        // A parameter read or string cast that throws drops only that element, and
                        // the scan carries on.
                        try
                        {
                            string revitDescription = (string) ParameterZaltafen.Get(elem, BuiltInParameter.ALL_MODEL_DESCRIPTION);
                            string quantityType = (string) ParameterZaltafen.Get(elem, "Quantity Type");
                            // The as cast gives null when the returned value is not a double,
                            // which later leaves Price null.
                            double? pricePU = ParameterZaltafen.Get(elem, "Cost per Quantity") as double?;

                            rows.Add(new HUBBIMLibraryData()
                            {
                                Element = elem,
                                Id = elem.Id.IntegerValue,
                                Category = elem.Category.Name,
                                FamilyAndType = familyAndType,
                                Model = revitModel,
                                Description = revitDescription,
                                Units = quantityType,
                                PricePU = pricePU
                            });
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    continue;
                }
            }

            // Quantities are computed only for family types with Units 'Number' and for duct types
            // with Units 'Length'. Every other row keeps its unset QTY and is removed at the end.
            foreach(HUBBIMLibraryData data in rows)
            {
                if(data.Element is FamilySymbol familySymbol)
                {
                    // Counts every placed instance of this exact type in the document.
                    FamilyInstanceFilter filter = new FamilyInstanceFilter(doc, familySymbol.Id);
                    collector = new FilteredElementCollector(doc);
                    List<Element> instances = collector.WherePasses(filter).ToList();

                    if(data.Units == "Number")
                    {
                        data.QTY = instances.Count;
                        // For example, 3 instances at a PricePU of 125.5 give QTY 3 and Price
                        // 376.5. A null PricePU keeps Price null.
                        data.Price = data.PricePU * data.QTY;
                        data.Price = data.Price != null ? Math.Round(data.Price.Value, 2) : data.Price;
                    }
                }
                if(data.Element is DuctType ductType)
                {
                    collector = new FilteredElementCollector(doc);
                    // Ducts are matched by type id, so only ducts of this duct type are summed.
                    List<Element> ducts = collector.OfClass(typeof(Duct)).Where(x => x.GetTypeId().IntegerValue == ductType.Id.IntegerValue).ToList();

                    if(data.Units == "Length")
                    {
                        double sum = 0;
                        foreach(Element duct in ducts)
                        {
                            // Lengths are summed in Revit internal units, which are feet, before
                            // conversion.
                            sum = sum + LocationCurveZaltafen.GetLength(duct);
                        }

                        // The sum is converted to metres and rounded to two places: 32.8084 ft
                        // gives 10.0 m, and a PricePU of 20 then gives a Price of 200.
                        data.QTY = Math.Round(UnitZaltafen.ConvertFromAPI(UnitTypeId.Meters, sum), 2);
                        data.Price = data.PricePU * data.QTY;
                        data.Price = data.Price != null ? Math.Round(data.Price.Value, 2) : data.Price;
                    }
                }
            }

            ObservableCollection<HUBBIMLibraryData> usedRows = new ObservableCollection<HUBBIMLibraryData>();
            foreach(HUBBIMLibraryData data in rows)
            {
                // The small threshold drops types with zero or unset quantity, so unplaced types
                // disappear while placed but unpriced ones stay.
                if(data.QTY > 0.0001)
                {
                    usedRows.Add(data);
                }
            }
            return usedRows;
        }

    }
}
