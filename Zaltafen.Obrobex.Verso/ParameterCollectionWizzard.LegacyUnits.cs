/*
 * Collects air-handling design inputs from the active Revit model, lets the user adjust them in a
 * wizard window, runs the external AHU.exe program on them, and places or replaces the family
 * instance built from its output. Run creates default inputs, fills the outdoor winter and summer
 * temperatures from the weather station nearest the project site, then shows the window
 * repeatedly, handling pick, save-location and run commands until the user exits or runs. RunVerso
 * writes the inputs to Verso.xml, starts AHU.exe, and passes Output.xml to
 * FamilyInstancePlacement. RunUpdate first picks an existing component, and its stored system ids
 * and position steer the same flow into replacing that component.
 */
namespace Zaltafen.Obrobex.Verso
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Mechanical;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;

    using IXVITOR.Common.Models.SelectionFilters;

    using Obrobex.Model;
    using Obrobex.Model.Config;
    using Obrobex.Model.Config.Models.Translations;
    using Obrobex.Model.Input.v1._01;
    using Obrobex.Model.Interfaces;
    using Obrobex.Model.Log;
    using Obrobex.Model.Revit.Services;
    using Obrobex.RevitAddin.PCW;
    using Obrobex.RevitAddin.PCW.UI;

    using Zaltafen.Common;
    using Zaltafen.Obrobex.Verso.Common.Models;
    using Zaltafen.Obrobex.Verso.Common.Services;
    using Zaltafen.Obrobex.Verso.EF.Models;
    using Zaltafen.Obrobex.Verso.Models.ViewModels;
    using Zaltafen.Obrobex.Verso.vzTests.ISelectionFilters;
    using Zaltafen.Revit.DB;
    using Zaltafen.Revit.DB.Mechanical;
    using Zaltafen.Revit.UI;

    using System;
    using System.Collections.Generic;
    using System.Device.Location;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Implements IKvHubProjectLocation so the window can call SetLocation back on this object
    /// through its kvHubProjectLocation property.
    /// </summary>
    public class ParameterCollectionWizzard : IKvHubProjectLocation
    {
        #region Fields

        private ExternalCommandData _commandData;

        /// <summary>
        /// Grows with every static pressure or flow read that fails in the
        /// SetData(PCWViewModelItem, ...) calls; ShowExtractionError reports its contents before
        /// AHU.exe starts.
        /// </summary>
        private List<MechanicalSystemExtractionError> _extractionErrorList = new List<MechanicalSystemExtractionError>();

        private UIDocument _uidoc;

        private VersoMechanicalSystemSelectionFilter _selFilter;
        private VersoUpdateSelectionFilter _selUpdateFilter;

        private Document _doc;

        private PCWViewModel _data;

        /// <summary>
        /// Set only by RunUpdate; when not null, Run preloads the component's systems and
        /// FamilyInstancePlacement replaces that component instead of placing a new one.
        /// </summary>
        private FamilyInstance _updateElement;

        private ProjectLocation _activeProjectLocation;

        private MainWindow _mw;

        /// <summary>
        /// Carries a window command across passes of Run's outer loop; it is set only to
        /// "GoLocation", after a location save.
        /// </summary>
        private string _MSSelect;

        private CommonTranslation translation = new CommonTranslation();

        #endregion Fields 

        #region Constructors

        /// <summary>
        /// Keeps the active UI document and its document, and creates the two selection filters
        /// that the pick calls reuse.
        /// </summary>
        public ParameterCollectionWizzard(ExternalCommandData commandData)
        {
            _commandData = commandData;
            _uidoc = commandData.Application.ActiveUIDocument;
            _doc = commandData.Application.ActiveUIDocument.Document;
            _selFilter = new VersoMechanicalSystemSelectionFilter();
            _selUpdateFilter = new VersoUpdateSelectionFilter();
        }

        #endregion Constructors 

        #region Methods

        /// <summary>
        /// Each pass of the outer loop rebuilds the inputs and the window from scratch; only a
        /// location save starts a new pass, and the inner loop returns on "RunVerso" or
        /// "Undefined".
        /// </summary>
        public Result Run()
        {
            while (true)
            {
                // Defaults come first, so any value the weather lookup below cannot set keeps its
                // default.
                VersoInputFromRevit versoInputFromRevit = SetVersoInputFromRevit();
                _data = new PCWViewModel();
                _data.VersoInput = versoInputFromRevit;

                string pathExecutingAssembly = Assembly.GetExecutingAssembly().Location;
                _activeProjectLocation = _commandData.Application.ActiveUIDocument.Document.ActiveProjectLocation;
                // Site latitude and longitude are held in API units and converted to decimal
                // degrees for the geographic math and for the window.
                double latitude = UnitZaltafen.ConvertFromAPI(DisplayUnitType.DUT_DECIMAL_DEGREES, _activeProjectLocation.GetSiteLocation().Latitude);
                double longitude = UnitZaltafen.ConvertFromAPI(DisplayUnitType.DUT_DECIMAL_DEGREES, _activeProjectLocation.GetSiteLocation().Longitude);
                // Any exception in this block, such as a missing data file, an empty station list
                // or a coordinate outside range, is swallowed and leaves the default temperatures
                // of -21 and 30 °C in place.
                try
                {            
                    GeoCoordinate projectCoord = new GeoCoordinate(latitude, longitude);
                    string pluginDir = Path.GetDirectoryName(pathExecutingAssembly);
                    string filepath = Path.Combine(pluginDir, "Data\\TemperatureData.xml");
                    var temperatureData = (TemperatureData)UtilitiesZaltafen.DeserializeXml(filepath, typeof(TemperatureData));
                    // Pairs each station with its GeoCoordinate, measures the distance in metres
                    // to the project, sorts ascending and keeps the closest; e.g. stations 12 km
                    // and 40 km away give the 12 km one.
                    var nearest = temperatureData.Station1s.Select(station => new
                    {
                        station,
                        coord = new GeoCoordinate(station.Latitude, station.Longitude)
                    }).Select(x => new
                    {
                        station = x,
                        dist = x.coord.GetDistanceTo(projectCoord)
                    }).OrderBy(y => y.dist).Select(e =>new
                    {
                        station = e.station.station,
                        dist = e.dist
                    }).First();

                    // Only the first climate-normal row of the nearest station is read below.
                    var tempCLINOs = temperatureData.TemperatureCLINOs.Where(CLINO => CLINO.Station1Id == nearest.station.Station1Id).ToList();
                    double maxT = -200;
                    double minT = 200;
                    // Starting at 200 and -200, minT ends as the coldest month and maxT as the
                    // warmest; e.g. monthly values -8..17 give minT = -8 and maxT = 17.
                    SetTempMinMax(ref minT, ref maxT, tempCLINOs[0].Jan);
                    SetTempMinMax(ref minT, ref maxT, tempCLINOs[0].Feb);
                    SetTempMinMax(ref minT, ref maxT, tempCLINOs[0].Mar);
                    SetTempMinMax(ref minT, ref maxT, tempCLINOs[0].Apr);
                    SetTempMinMax(ref minT, ref maxT, tempCLINOs[0].May);
                    SetTempMinMax(ref minT, ref maxT, tempCLINOs[0].Jun);
                    SetTempMinMax(ref minT, ref maxT, tempCLINOs[0].Jul);
                    SetTempMinMax(ref minT, ref maxT, tempCLINOs[0].Aug);
                    SetTempMinMax(ref minT, ref maxT, tempCLINOs[0].Sep);
                    SetTempMinMax(ref minT, ref maxT, tempCLINOs[0].Oct);
                    SetTempMinMax(ref minT, ref maxT, tempCLINOs[0].Nov);
                    SetTempMinMax(ref minT, ref maxT, tempCLINOs[0].Dec);
                    // minT holds the coldest monthly value here, which is what the winter design
                    // temperature receives.
                    _data.VersoInput.SetParameterValue("OutdoorAirTemperatureWinter", minT, DisplayUnitType.DUT_CELSIUS);

                    // maxT holds the warmest monthly value here, which is what the summer design
                    // temperature receives.
                    _data.VersoInput.SetParameterValue("OutdoorAirTemperatureSummer", maxT, DisplayUnitType.DUT_CELSIUS);
                }
                catch
                {
                }

                // The window receives the view model and the active location; latitude, longitude
                // and assembly path are copied for its own use.
                _mw = new MainWindow(_data, _activeProjectLocation);
                _mw.Latitude = latitude;
                _mw.Longitude = longitude;
                _mw.ExecutingAssemblyPath = pathExecutingAssembly;
                _mw.kvHubProjectLocation = this;
                _mw.VersoLaunch = ParameterZaltafen.GetParameter(_doc.ProjectInformation, BuiltInParameter.INVALID, "Verso Launch");
                _data.VersoMagiCADQuestion = false;
                // The stored value is the text "True" or "False" written by
                // FamilyInstancePlacement; text that does not convert throws and leaves the flag
                // false.
                object valueVersoMagiCADQuestion = ParameterZaltafen.Get(_doc.ProjectInformation, "Verso MagiCAD Question");
                try
                {
                    _data.VersoMagiCADQuestion = Convert.ToBoolean(valueVersoMagiCADQuestion);
                }
                catch { }
                // Runs after the stored answer is loaded, so the answer is hidden and cleared when
                // the model's ducts lack the MagiCAD pressure parameters.
                CheckMagiCadParameters();

                // In update mode the systems stored on the component are preloaded under the pick
                // command names before the window opens.
                if (_updateElement != null)
                {
                    SetUpdateElementData();
                }
                _mw.UpdateElement = _updateElement;
                _mw.MSselect = "Undefined";
                // After a location save this is "GoLocation", so the rebuilt window starts with
                // that command instead of "Undefined".
                if (!string.IsNullOrEmpty(_MSSelect))
                {
                    _mw.MSselect = _MSSelect;
                }

                while (true)
                {
                    _mw.ShowDialog();
                    // A window closed without a command (Alt+F4) still holds its starting state and
                    // cannot be shown again.
                    if (_mw.MSselect == "PickObject" || _mw.MSselect == "GoLocation") _mw.MSselect = "Undefined";
                    // Running hands over the window's own view model, which may differ from _data
                    // if the window replaced it.
                    if (_mw.MSselect == "RunVerso")
                    {
                        return RunVerso(_mw.VersoData);
                    }
                    // Breaking to the outer loop reloads the temperatures for the newly saved
                    // site.
                    if (_mw.MSselect == "RunSaveLocation")
                    {
                        _MSSelect = "GoLocation";
                        break;
                    }

                    if (_mw.MSselect == "PickOutdoorAirPressure")
                    {
                        // Each pick command stores the chosen system under its command name;
                        // SetData(PCWViewModelItem, ...) later matches on that same name, so
                        // the two sets of strings must stay in step.
                        SetData(DuctSystemType.SupplyAir, "PickOutdoorAirPressure", ref _mw, "Select Air Supplied to AHU");
                    }
                    else if (_mw.MSselect == "PickSupplyAirPressure")
                    {
                        // Supply air is picked from supply-type ducts, as the outdoor air is
                        // above; only the prompt and the stored name differ.
                        SetData(DuctSystemType.SupplyAir, "PickSupplyAirPressure", ref _mw, "Select Air Supplied from AHU to spaces");
                    }

                    else if (_mw.MSselect == "PickExtractAirPressure")
                    {
                        SetData(DuctSystemType.ReturnAir, "PickExtractAirPressure", ref _mw, "Select Air extracted from spaces");
                    }
                    else if (_mw.MSselect == "PickExhaustAirPressure")
                    {
                        SetData(DuctSystemType.ExhaustAir, "PickExhaustAirPressure", ref _mw, "Select Air exhausted to outside");
                    }
                    // A pick leaves "PickObject" here, so the loop shows the rebuilt window again;
                    // only "Undefined" ends the wizard.
                    if (_mw.MSselect == "Undefined")
                    {
                        return Result.Succeeded;
                    }
                }
            }
        }
        /// <summary>
        /// Checks only the first duct in the document; when there are no ducts, First throws, the
        /// catch runs, and the question stays hidden.
        /// </summary>
        private void CheckMagiCadParameters()
        {


            _data.VersoMagiCADQuestionVisible = false;
            try
            {


                //check the magicad parameter
                FilteredElementCollector collector =
                new FilteredElementCollector(_commandData.Application.ActiveUIDocument.Document).OfClass(typeof(Duct));
                Duct firstDuct = collector.First() as Duct;
                object paramStatic = ParameterZaltafen.Get(firstDuct, "MC Ventilation Static Pressure");
                object paramTotal = ParameterZaltafen.Get(firstDuct, "MC Ventilation Total Pressure");
                if (paramStatic != null && paramTotal != null)
                {
                    _data.VersoMagiCADQuestionVisible = true;
                }
                if (!_data.VersoMagiCADQuestionVisible)
                    _data.VersoMagiCADQuestion = false;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Reads flow and static pressure from the system's own data and writes them under the
        /// parameter names linked to the pick command name; outdoor and exhaust systems supply
        /// pressure only, never flow.
        /// </summary>
        private void SetData(PCWViewModelItem ms, ref VersoInputFromRevit vp)
        {
            MechanicalSystem mSystem = ms.RevitObject as MechanicalSystem;
            // A failed read appends to _extractionErrorList through the ref argument instead of
            // throwing.
            double pressure = UnitZaltafen.ConvertFromAPI(DisplayUnitType.DUT_PASCALS, MechanicalSystemZaltafen.GetStaticPressure(mSystem, ref _extractionErrorList));
            double flow = UnitZaltafen.ConvertFromAPI(DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR, MechanicalSystemZaltafen.GetFlow(mSystem, ref _extractionErrorList));

            // When the user chose MagiCAD values, the system's static pressure is replaced by the
            // larger of the MagiCAD static and total duct maxima.
            if (_data.VersoMagiCADQuestion)
            {
                pressure = VentilationSystemPressureValue(mSystem);
            }

            if (ms.Name == "PickSupplyAirPressure")
            {
                vp.SetParameterValue("SupplyAirFlow", flow, DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR);
                vp.SetParameterValue("SupplyAirPressure", pressure, DisplayUnitType.DUT_PASCALS);
            }
            if (ms.Name == "PickExtractAirPressure")
            {
                vp.SetParameterValue("ExtractAirFlow", flow, DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR);
                vp.SetParameterValue("ExtractAirPressure", pressure, DisplayUnitType.DUT_PASCALS);
            }
            if (ms.Name == "PickOutdoorAirPressure")
            {
                vp.SetParameterValue("OutdoorAirPressure", pressure, DisplayUnitType.DUT_PASCALS);
            }
            if (ms.Name == "PickExhaustAirPressure")
            {
                vp.SetParameterValue("ExhaustAirPressure", pressure, DisplayUnitType.DUT_PASCALS);
            }
        }
        /// <summary>
        /// Returns the largest absolute value of the named parameter over the ducts in the system's
        /// network, converted to the given unit; with no duct carrying it, the result is 0.
        /// </summary>
        private double RecalculateMagiCadParameter(MechanicalSystem mechanicalSystem, string parameterName, DisplayUnitType displayUnitType)
        {
            double pressure = 0;
            foreach (Element element in mechanicalSystem.DuctNetwork)
            {
                // The exact type is compared, so only elements whose runtime type is Duct itself
                // are read.
                if (element.GetType() == typeof(Duct))
                {
                    Parameter param = ParameterZaltafen.GetParameter(element, BuiltInParameter.INVALID, parameterName);

                    if (param != null)
                    {
                        // Absolute values let negative pressures count by size; e.g. duct values
                        // -120 and 80 give 120 before conversion.
                        double val = Math.Abs(param.AsDouble());
                        if (val > pressure)
                        {
                            pressure = val;
                        }
                    }
                }
            }
            return UnitZaltafen.ConvertFromAPI(displayUnitType, pressure);
        }

        /// <summary>
        /// Picks the larger of the two MagiCAD maxima; on a tie the static value is returned, which
        /// is equal anyway.
        /// </summary>
        private double VentilationSystemPressureValue(MechanicalSystem msr)
        {
            double val = 0;
            double valStatic = RecalculateMagiCadParameter(msr, "MC Ventilation Static Pressure", DisplayUnitType.DUT_PASCALS);
            double valTotal = RecalculateMagiCadParameter(msr, "MC Ventilation Total Pressure", DisplayUnitType.DUT_PASCALS);
            if (valTotal > valStatic)
            {
                val = valTotal;
            }
            else
            {
                val = valStatic;
            }
            return val;

        }
        /// <summary>
        /// Called through IKvHubProjectLocation; takes the new coordinates from the window in
        /// degrees and converts them back to API units before writing.
        /// </summary>
        public void SetLocation()
        {
            double longitude = UnitZaltafen.ConvertToAPI(_mw.GetLocationNewLongitude(), DisplayUnitType.DUT_DECIMAL_DEGREES);
            double latitude = UnitZaltafen.ConvertToAPI(_mw.GetLocationNewLatitude(), DisplayUnitType.DUT_DECIMAL_DEGREES);
            // Writing the site location changes the document, so it must happen inside a started
            // transaction.
            using (Transaction transaction = new Transaction(_commandData.Application.ActiveUIDocument.Document, "SetNewProjectPosition"))
            {
                transaction.Start();
                _commandData.Application.ActiveUIDocument.Document.ActiveProjectLocation.GetSiteLocation().Latitude = latitude;
                _commandData.Application.ActiveUIDocument.Document.ActiveProjectLocation.GetSiteLocation().Longitude = longitude;
                // An empty display name keeps the current place name.
                if (!string.IsNullOrEmpty(_mw.LocationNewDisplayName))
                {
                    _commandData.Application.ActiveUIDocument.Document.ActiveProjectLocation.GetSiteLocation().PlaceName = _mw.LocationNewDisplayName;
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Builds the input with version "1.01" and the fourteen parameters that RoundData later
        /// rounds, so every name set here must also be listed there.
        /// </summary>
        private static VersoInputFromRevit SetVersoInputFromRevit()
        {
            VersoInputFromRevit vp = new VersoInputFromRevit();
            vp.Version = "1.01";
            vp.SetParameterValue("OutdoorAirTemperatureWinter", -21, DisplayUnitType.DUT_CELSIUS);
            vp.SetParameterValue("OutdoorAirTemperatureSummer", 30, DisplayUnitType.DUT_CELSIUS);
            vp.SetParameterValue("OutdoorAirHumidityWinter", 90, DisplayUnitType.DUT_PERCENTAGE);
            vp.SetParameterValue("OutdoorAirHumiditySummer", 50, DisplayUnitType.DUT_PERCENTAGE);
            vp.SetParameterValue("IndoorAirTemperatureWinter", 21, DisplayUnitType.DUT_CELSIUS);
            vp.SetParameterValue("IndoorAirTemperatureSummer", 20, DisplayUnitType.DUT_CELSIUS);
            vp.SetParameterValue("IndoorAirHumidityWinter", 50, DisplayUnitType.DUT_PERCENTAGE);
            vp.SetParameterValue("IndoorAirHumiditySummer", 50, DisplayUnitType.DUT_PERCENTAGE);
            vp.SetParameterValue("SupplyAirFlow", 1500, DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR);
            vp.SetParameterValue("ExtractAirFlow", 1500, DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR);
            vp.SetParameterValue("OutdoorAirPressure", 0, DisplayUnitType.DUT_PASCALS);
            vp.SetParameterValue("SupplyAirPressure", 0, DisplayUnitType.DUT_PASCALS);
            vp.SetParameterValue("ExtractAirPressure", 0, DisplayUnitType.DUT_PASCALS);
            vp.SetParameterValue("ExhaustAirPressure", 0, DisplayUnitType.DUT_PASCALS);
            return vp;
        }

        /// <summary>
        /// A null month compares false both ways and is skipped; e.g. with min 200 and max -200, a
        /// value of 5 sets both to 5.
        /// </summary>
        private void SetTempMinMax(ref double min, ref double max, double? monthT)
        {
            if (monthT > max)
            {
                max = (double)monthT;
            }
            if(monthT < min)
            {
                min = (double)monthT;
            }
        }

        /// <summary>
        /// System 1 to System 4 on the component hold the outdoor, supply, extract and exhaust
        /// system ids, in the same index order SetSystemParameterValue writes them.
        /// </summary>
        private void SetUpdateElementData()
        {
            AddMechanicalSystemFromUpdateElement("System 1", "PickOutdoorAirPressure");
            AddMechanicalSystemFromUpdateElement("System 2", "PickSupplyAirPressure");
            AddMechanicalSystemFromUpdateElement("System 3", "PickExtractAirPressure");
            AddMechanicalSystemFromUpdateElement("System 4", "PickExhaustAirPressure");
        }

        /// <summary>
        /// Adds the system only when the parameter holds a positive id of an element that is a
        /// MechanicalSystem; otherwise that slot stays empty.
        /// </summary>
        private void AddMechanicalSystemFromUpdateElement(string parameterName, string msName)
        {
            object value = ParameterZaltafen.Get(_updateElement, parameterName);
            if (value != null)
            {
                // The unboxing cast requires the parameter value to come back as a boxed int.
                int elemId = (int)value;
                if (elemId > 0)
                {
                    MechanicalSystem elem = ElementZaltafen.GetElement(_doc, elemId) as MechanicalSystem;
                    if (elem != null)
                    {
                        _data.AddMechanicalSystem(msName, elem, elem.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the filter to the wanted duct system type, lets the user pick a duct, and stores
        /// the duct's system under the command name; a cancelled pick adds nothing.
        /// </summary>
        private void SetData(DuctSystemType ds, string command, ref MainWindow mw, string statusPrompt)
        {
            _selFilter.SystemType2Select = ds;

            Reference reference = UIDocumentZaltafen.PickObject(_uidoc, ObjectType.Element, _selFilter, statusPrompt);
            if (reference != null)
            {
                Duct ductReference = _uidoc.Document.GetElement(reference.ElementId) as Duct;
                MechanicalSystem ms = ductReference.MEPSystem as MechanicalSystem;
                _data.AddMechanicalSystem(command, ms, ms.Name);
            }

            // Replaces the caller's window through the ref parameter with a new one over the same
            // data, copying the settings from the closed window.
            mw = new MainWindow(_data, _activeProjectLocation)
            {
                Latitude = mw.Latitude,
                Longitude = mw.Longitude,
                ExecutingAssemblyPath = mw.ExecutingAssemblyPath,
                kvHubProjectLocation = mw.kvHubProjectLocation,
                VersoLaunch = mw.VersoLaunch,
                UpdateElement = mw.UpdateElement
            };
            // "PickObject" makes Run's loop show the new window rather than end the wizard.
            mw.MSselect = "PickObject";
        }

        /// <summary>
        /// Order matters: system values are applied, read errors are shown, values are rounded,
        /// then written to Verso.xml before AHU.exe reads them.
        /// </summary>
        private Result RunVerso(PCWViewModel versoData)
        {
            VersoInputFromRevit vp = versoData.VersoInput;
            if (versoData.MechanicalSystems != null)
            {
                foreach (PCWViewModelItem ms in versoData.MechanicalSystems)
                {
                    SetData(ms, ref vp);
                }
            }
            ShowExtractionError();
            RoundData(ref vp);
            // The input file is written through one helper, while the AHU.exe folder comes from
            // another; the program receives a path relative to its working directory.
            string fnData = LocalApplicationDataKV.GetFilePathVersoRevit("Verso.xml", true);
            UtilitiesZaltafen.SerializeXml(vp, fnData, false);
            string ahuPath = LocalApplicationDataKV.GetFilePathVerso("AHU.exe", false);
            ahuPath = Path.GetDirectoryName(ahuPath);
            string fnOutput = Path.Combine(ahuPath, "Revit\\Output\\Output.xml");
            //Check if output exists, if so delete it
            if (File.Exists(fnOutput))
            {
                File.Delete(fnOutput);
            }

            // Use ProcessStartInfo class
            try
            {
                // Launched from its own folder so the relative file name and argument resolve
                // there; the call blocks until the program exits.
                ProcessStartInfo startInfo = new ProcessStartInfo()
                {
                    FileName = "AHU.exe",
                    WorkingDirectory = ahuPath,
                    Arguments = "-Verso .\\Revit\\Verso.xml"
                };
                using (Process process = new Process() { StartInfo = startInfo })
                {
                    process.Start();
                    process.WaitForExit();
                }
            }
            catch
            {
                // Any failure to start the program shows the download dialog and ends the command
                // as cancelled.
                UtilitiesVerso.DownloadVersoDialog(translation.NotificationVersoNotFoundTitle, translation.NotificationVersoNotFound);

                return Result.Cancelled;
            }
            return FamilyInstancePlacement(versoData, fnOutput);
        }
        /// <summary>
        ///Show information about the problems.
        /// </summary>
        private void ShowExtractionError()
        {
            // Builds one message with a line per failed read; error types other than Flow and
            // Pressure add no line.
            if (_extractionErrorList.Any())
            {
                string messageErrors = translation.NotificationNotRead1 + ": " + Environment.NewLine;
                foreach (MechanicalSystemExtractionError systemError in _extractionErrorList)
                {
                    switch (systemError.ErrorType)
                    {
                        case ExtractionErrorType.Flow:
                            messageErrors += translation.NotificationFlowNotRead1
                                                + " " + systemError.MechanicalSystemName + " " + translation.NotificationFlowNotRead2 + " " + Environment.NewLine;
                            break;
                        case ExtractionErrorType.Pressure:
                            messageErrors += translation.NotificationPressureNotRead1 + " " + systemError.MechanicalSystemName
                                                + " " + translation.NotificationPressureNotRead2 + " " + Environment.NewLine;
                            break;
                    };
                }
                messageErrors += Environment.NewLine
                                    + translation.NotificationNotRead2 + ".";
                TaskDialog.Show(translation.NotificationNotReadTitle, messageErrors);
            }
        }

        /// <summary>
        /// A missing Output.xml means the program produced no result, which is reported as a
        /// cancelled operation.
        /// </summary>
        private Result FamilyInstancePlacement(PCWViewModel versoData, string fnOutput)
        {
            Result ret = Result.Failed;

            if (File.Exists(fnOutput))
            {
                FamilySymbol fs = null;
                string versoResults = File.ReadAllText(fnOutput);
                //kontrola zda se jedna o editaci akticka
                if (_updateElement != null)
                {
                    // Position and id are taken before the new family is created, so the
                    // replacement goes where the old component stood.
                    XYZ xyzPosition = _updateElement.GetLocationPoint().Point;
                    int intUpdateElementId = _updateElement.Id.IntegerValue;
                    ret = FamilyXmlR.Create(_commandData, versoResults, true, ref fs, versoData, true);
                    if (ret != Result.Succeeded) return ret;
                    using (Transaction transaction = new Transaction(_doc, "FamilyEdit"))
                    {
                        transaction.Start();
                        // A family symbol must be active before an instance of it can be placed,
                        // and the regeneration applies the activation first.
                        if (!fs.IsActive)
                        {
                            fs.Activate();
                            _doc.Regenerate();
                        }
                        _doc.Create.NewFamilyInstance(xyzPosition, fs, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                        try
                        {
                            // Failure to delete the old component is ignored, so the new instance
                            // is still committed.
                            _updateElement.Document.Delete(new ElementId(intUpdateElementId));
                        }
                        catch
                        {
                        }
                        transaction.Commit();
                    }
                }
                else
                {
                    int tryCount = 0;
                    while (true)
                    {
                        // Only a Failed result is retried, up to three attempts in all; e.g.
                        // Failed, Failed, Failed returns Failed on the third, while Cancelled
                        // returns at once.
                        ret = FamilyXmlR.Create(_commandData, versoResults, true, ref fs, versoData, false);
                        if (ret != Result.Succeeded)
                        {
                            //try three times
                            tryCount++;
                            if (ret == Result.Failed && tryCount < 3)
                            {
                                continue;
                            }
                            return ret;
                        }
                        break;
                    }
                    kvLogService.Write(fnOutput, fs, ActionTypeEnum.Generated);

                    // Placement is left to the user, after the creation has been logged.
                    FamilyInstanceZaltafen.PromptForFamilyInstancePlacementZaltafen(_commandData, fs);
                    string fnParameters = Path.Combine(StartUp.ExecutingAssemblyFolder, "Data\\ObrobexVerso_SharedParam.txt");
                    using (ParameterSharedZaltafen psp = new ParameterSharedZaltafen(_commandData, fnParameters))
                    {
                        using (Transaction transaction = new Transaction(_commandData.Application.ActiveUIDocument.Document, "Verso Launch"))
                        {
                            transaction.Start();
                            Parameter launchParameter = psp.GetOrCreateElemSharedParam(_commandData.Application.ActiveUIDocument.Document.ProjectInformation,
                                                                                       "Verso Launch",
                                                                                       "Project Information",
                                                                                       ParameterType.Text,
                                                                                       true,
                                                                                       true);
                            // The launch time is stored as text on Project Information; Run reads
                            // this parameter back for the window.
                            ParameterZaltafen.Set(launchParameter, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));

                            Parameter magiCadParameter = psp.GetOrCreateElemSharedParam(_commandData.Application.ActiveUIDocument.Document.ProjectInformation,
                                                                                        "Verso MagiCAD Question",
                                                                                        "Project Information",
                                                                                        ParameterType.Text,
                                                                                        true,
                                                                                        true);
                            try
                            {
                                // Stored as "True" or "False", which Run converts back with
                                // Convert.ToBoolean on the next launch.
                                ParameterZaltafen.Set(magiCadParameter, versoData.VersoMagiCADQuestion.ToString());
                            }
                            catch
                            { }
                            transaction.Commit();
                        }
                    }
                }

                return ret;
            }
            #region Operation was canceled.
            else
            {
                TaskDialog.Show(translation.NotificationOperationCanceledTitle, translation.NotificationOperationCanceled);
                return Result.Cancelled;
            }
            #endregion
        }

        /// <summary>
        /// Writes the element id of the named system into the family's "System N" parameter, which
        /// AddMechanicalSystemFromUpdateElement reads back in update mode; a name with no system
        /// writes nothing.
        /// </summary>
        private static void SetSystemParameterValue(PCWViewModel versoData, ref Family family, string msName, int systemIndex)
        {
            PCWViewModelItem mechanicalSystem = versoData.GetMechanicalSystem(msName);
            if (mechanicalSystem != null)
            {
                #region Get the element id of the mechanical system.
                ParameterZaltafen.Set
                    (
                        family,
                        BuiltInParameter.INVALID,
                        "System " + systemIndex.ToString(),
                        (mechanicalSystem.RevitObject as Element).Id.IntegerValue
                    );
                #endregion
            }
        }

        /// <summary>
        /// Simply round in order to the number of digits specified by the format 
        /// </summary>
        private void RoundData(ref VersoInputFromRevit vp)
        {
            // Covers the same fourteen names that SetVersoInputFromRevit sets.
            vp.RoundValue("OutdoorAirTemperatureWinter");
            vp.RoundValue("OutdoorAirTemperatureSummer");
            vp.RoundValue("OutdoorAirHumidityWinter");
            vp.RoundValue("OutdoorAirHumiditySummer");
            vp.RoundValue("IndoorAirTemperatureWinter");
            vp.RoundValue("IndoorAirTemperatureSummer");
            vp.RoundValue("IndoorAirHumidityWinter");
            vp.RoundValue("IndoorAirHumiditySummer");
            vp.RoundValue("SupplyAirFlow");
            vp.RoundValue("ExtractAirFlow");
            vp.RoundValue("OutdoorAirPressure");
            vp.RoundValue("SupplyAirPressure");
            vp.RoundValue("ExtractAirPressure");
            vp.RoundValue("ExhaustAirPressure");
        }
        /// <summary>
        /// Picks the component to update through the update filter; a cancelled pick returns
        /// Cancelled, and a picked element that is not a FamilyInstance leaves _updateElement null,
        /// so Run places a new instance.
        /// </summary>
        internal Result RunUpdate()
        {
            Reference reference = UIDocumentZaltafen.PickObject(_uidoc, ObjectType.Element, _selUpdateFilter, "Select component");
            if (reference != null)
            {
                _updateElement = _uidoc.Document.GetElement(reference.ElementId) as FamilyInstance;
                return Run();
            }
            return Result.Cancelled;
        }
        #endregion Methods 
    }
}
