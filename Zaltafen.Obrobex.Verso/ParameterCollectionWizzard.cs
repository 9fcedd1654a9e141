/*
 * Drives one interactive air-handling-unit selection against the active Revit document, from
 * design input to a placed family instance. Run builds default design input, replaces the outdoor
 * temperatures with the nearest weather station's monthly extremes, and then loops on the main
 * window, whose MSselect value decides the next step. The Pick commands store a picked duct's
 * mechanical system in the shared view model and rebuild the window. RunVerso turns the stored
 * systems into flows and pressures, writes them to XML, runs the external AHU.exe and waits for
 * it; FamilyInstancePlacement then builds a family from its output and places it, or replaces the
 * component chosen through RunUpdate at the same point. Project information carries "Verso Launch"
 * and "Verso MagiCAD Question" from one run to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.DB.Mechanical;
using System.Diagnostics;
using Zaltafen;
using Zaltafen.Revit;
using Obrobex.Model;
using Obrobex.Model.Config;
using Obrobex.Model.Revit.Services;
using Obrobex.Model.Config.Models.Translations;
using Zaltafen.Revit.DB;
using Zaltafen.Revit.DB.Mechanical;
using Zaltafen.Revit.UI;
using Zaltafen.Common;
using Zaltafen.Obrobex.Verso.Common.Models;
using Zaltafen.Obrobex.Verso.Models.ViewModels;
using Zaltafen.Obrobex.Verso.EF.Models;
using System.Device.Location;

namespace Zaltafen.Obrobex.Verso
{
    public class ParameterCollectionWizzard : global::Obrobex.Model.Interfaces.IKvHubProjectLocation
    {
        ExternalCommandData _commandData;
        UIDocument _uidoc;
        Zaltafen.Obrobex.Verso.vzTests.ISelectionFilters.VersoMechanicalSystemSelectionFilter _selFilter;
        Zaltafen.Obrobex.Verso.vzTests.ISelectionFilters.VersoUpdateSelectionFilter _selUpdateFilter;
        Document _doc;
        /// <summary>
        /// Filled by GetStaticPressure and GetFlow for every system read, never cleared, and
        /// reported by ShowExtractionError, so errors accumulate for the life of this object.
        /// </summary>
        List<MechanicalSystemExtractionError> _extractionErrorList = new List<MechanicalSystemExtractionError>();
        global::Obrobex.RevitAddin.PCW.PCWViewModel _data = null;
        /// <summary>
        /// Null means a new unit is placed; RunUpdate sets it so Run prefills the systems from the
        /// component and FamilyInstancePlacement replaces it.
        /// </summary>
        FamilyInstance _updateElement = null;
        ProjectLocation _activeProjectLocation;
        global::Obrobex.RevitAddin.PCW.UI.MainWindow _mw;
        /// <summary>
        /// Holds "GoLocation" after a RunSaveLocation round, so the window rebuilt on the next
        /// outer pass opens in that mode instead of "Undefined".
        /// </summary>
        string _MSSelect;

        /// <summary>
        /// Returns the largest absolute value of the named duct parameter over the system's
        /// network, converted from internal units to displayUnitType; an empty network or ducts
        /// without the parameter give 0. Example: duct values -120 Pa and 80 Pa give 120.
        /// </summary>
        private double RecalculateMagiCadParameter(MechanicalSystem mechanicalSystem, string parameterName, ForgeTypeId displayUnitType)
        {
            double resultParameterValue = 0;
            double parameterValue = 0;
            foreach (var mepElement in mechanicalSystem.DuctNetwork)
            {
                // Only elements whose runtime type is exactly Duct count; fittings and terminals
                // in the network are skipped.
                if (mepElement.GetType() == typeof(Duct))
                {
                    Parameter parameter = ParameterZaltafen.GetParameter(mepElement, BuiltInParameter.INVALID, parameterName);
                    if (parameter != null)
                    {
                        // The sign is dropped so negative pressures on extract or exhaust ducts
                        // still compete by magnitude.
                        parameterValue = Math.Abs(parameter.AsDouble());
                        if (parameterValue > resultParameterValue)
                        {
                            resultParameterValue = parameterValue;
                        }
                    }
                }
            }
            return UnitZaltafen.ConvertFromAPI(displayUnitType, resultParameterValue);
        }

        public ParameterCollectionWizzard(ExternalCommandData commandData)
        {
            _commandData = commandData;
            _uidoc = commandData.Application.ActiveUIDocument;
            _doc = commandData.Application.ActiveUIDocument.Document;
            _selFilter = new Zaltafen.Obrobex.Verso.vzTests.ISelectionFilters.VersoMechanicalSystemSelectionFilter();
            _selUpdateFilter = new vzTests.ISelectionFilters.VersoUpdateSelectionFilter();
        }
        CommonTranslation translation = new CommonTranslation();

        /// <summary>
        /// Runs until the window ends with "RunVerso" or "Undefined"; a "RunSaveLocation" ending
        /// restarts the outer loop, which rebuilds the input, view model and window from the now
        /// updated project location.
        /// </summary>
        public Result Run()
        {
            Result retVal = Result.Cancelled;
            while (true)
            {
                // Each outer pass starts from the fixed defaults, so values picked in an earlier
                // pass are not carried into the new view model.
                global::Obrobex.Model.Input.v1._01.VersoInputFromRevit vp = SetVersoInputFromRevit();
                _data = new global::Obrobex.RevitAddin.PCW.PCWViewModel();
                _data.VersoInput = vp;

                string execPath = System.Reflection.Assembly.GetExecutingAssembly().Location;

                _activeProjectLocation = _commandData.Application.ActiveUIDocument.Document.ActiveProjectLocation;
                // The site location stores latitude and longitude in internal units; they are
                // converted to degrees for GeoCoordinate and the window.
                double projectLatitude = UnitZaltafen.ConvertFromAPI(UnitTypeId.Degrees, _activeProjectLocation.GetSiteLocation().Latitude);
                double projectLongitude = UnitZaltafen.ConvertFromAPI(UnitTypeId.Degrees, _activeProjectLocation.GetSiteLocation().Longitude);
                try
                {
                    string currentAssemblyDirectory = Path.GetDirectoryName(execPath);
                    // The weather file is resolved next to the add-in assembly, not the working
                    // directory.
                    string temperatureDataLocation = Path.Combine(currentAssemblyDirectory, @"Data\TemperatureData.xml");
                    Obrobex.Verso.Models.ViewModels.TemperatureData temperatureData = (TemperatureData)Zaltafen.Common.UtilitiesZaltafen.DeserializeXml(temperatureDataLocation, typeof(TemperatureData));
                    GeoCoordinate projectCoord = new GeoCoordinate(projectLatitude, projectLongitude);
                    // Orders every station by geodesic distance to the project point and takes the
                    // closest; an empty station list makes First throw, and the catch below keeps
                    // the default temperatures.
                    var station1ByDist = temperatureData.Station1s.Select(station => new { station, coord = new GeoCoordinate(station.Latitude, station.Longitude) })
                        .Select(e => new { e, dist = e.coord.GetDistanceTo(projectCoord) }).OrderBy(e => e.dist).Select(e => new { e.e.station, dist = e.dist }).First();
                    // Only the first CLINO row of that station is read; if the station has none,
                    // indexing [0] throws and the defaults of -21 °C and 30 °C stay.
                    List<TemperatureCLINO> temperatureCLINOs = temperatureData.TemperatureCLINOs.Where(x => x.Station1Id == station1ByDist.station.Station1Id).ToList();

                    // minTemp, starting at 200, is lowered to the coldest month and maxTemp,
                    // starting at -200, is raised to the warmest. Example: months from -8 to 17
                    // leave minTemp = -8 and maxTemp = 17.
                    double maxTemp = -200;
                    double minTemp = 200;
                    SetTempMinMax(ref minTemp, ref maxTemp, temperatureCLINOs[0].Jan);
                    SetTempMinMax(ref minTemp, ref maxTemp, temperatureCLINOs[0].Feb);
                    SetTempMinMax(ref minTemp, ref maxTemp, temperatureCLINOs[0].Mar);
                    SetTempMinMax(ref minTemp, ref maxTemp, temperatureCLINOs[0].Apr);
                    SetTempMinMax(ref minTemp, ref maxTemp, temperatureCLINOs[0].May);
                    SetTempMinMax(ref minTemp, ref maxTemp, temperatureCLINOs[0].Jun);
                    SetTempMinMax(ref minTemp, ref maxTemp, temperatureCLINOs[0].Jul);
                    SetTempMinMax(ref minTemp, ref maxTemp, temperatureCLINOs[0].Aug);
                    SetTempMinMax(ref minTemp, ref maxTemp, temperatureCLINOs[0].Sep);
                    SetTempMinMax(ref minTemp, ref maxTemp, temperatureCLINOs[0].Oct);
                    SetTempMinMax(ref minTemp, ref maxTemp, temperatureCLINOs[0].Nov);
                    SetTempMinMax(ref minTemp, ref maxTemp, temperatureCLINOs[0].Dec);

                    // Winter therefore receives the coldest monthly value and summer the warmest.
                    _data.VersoInput.SetParameterValue("OutdoorAirTemperatureWinter", minTemp, UnitTypeId.Celsius);
                    _data.VersoInput.SetParameterValue("OutdoorAirTemperatureSummer", maxTemp, UnitTypeId.Celsius);
                }
                catch { }

                // The window also receives this object through kvHubProjectLocation, and
                // SetLocation reads the new coordinates back from _mw, so _mw must be the window
                // currently shown.
                _mw = new global::Obrobex.RevitAddin.PCW.UI.MainWindow(_data, _activeProjectLocation);
                _mw.Latitude = projectLatitude;
                _mw.Longitude = projectLongitude;
                _mw.ExecutingAssemblyPath = execPath;
                _mw.kvHubProjectLocation = this;
                _mw.VersoLaunch = ParameterZaltafen.GetParameter(_doc.ProjectInformation, BuiltInParameter.INVALID, "Verso Launch");
                // The saved answer is stored as text; Convert.ToBoolean gives false for null, true
                // for "True", and throws on any other text, which the catch leaves at false.
                _data.VersoMagiCADQuestion = false;
                object MagiCADQuestion = ParameterZaltafen.Get(_doc.ProjectInformation, "Verso MagiCAD Question");
                try
                {
                    _data.VersoMagiCADQuestion = Convert.ToBoolean(MagiCADQuestion);
                }
                catch { }

                // May hide the question and clear the answer when the document's ducts lack the MC
                // pressure parameters.
                CheckMagiCadParameters();

                // Prefills the four system slots from the component's "System 1" to "System 4"
                // parameters before the window is built.
                if (_updateElement != null)
                {
                    SetUpdateElementData();
                }
                _mw.UpdateElement = _updateElement;
                _mw.MSselect = "Undefined";
                if (!string.IsNullOrEmpty(_MSSelect))
                {
                    _mw.MSselect = _MSSelect;
                }
                // Each Pick branch replaces _mw with a fresh window whose MSselect is
                // "PickObject", so the loop shows that new window.
                while (true)
                {
                    _mw.ShowDialog();
                    // A window closed without a command (Alt+F4) still holds its starting state and
                    // cannot be shown again.
                    if (_mw.MSselect == "PickObject" || _mw.MSselect == "GoLocation") _mw.MSselect = "Undefined";
                    if (_mw.MSselect == "RunVerso")
                    {
                        retVal = RunVerso(_mw.VersoData);
                        break;
                    }
                    
                    else if (_mw.MSselect == "RunSaveLocation")
                    {
                        // The inner loop is left here and the outer loop restarts; see the check
                        // after the loop.
                        _MSSelect = "GoLocation";
                        break;
                    }
                    else if (_mw.MSselect == "PickOutdoorAirPressure")
                    {
                        SetData(DuctSystemType.SupplyAir, "PickOutdoorAirPressure", ref _mw, "Select Air Supplied to AHU");
                    }
                    else if (_mw.MSselect == "PickSupplyAirPressure")
                    {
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
                    // "Undefined" is the state the window starts in, so a dialog closed without a
                    // command ends the run as Succeeded.
                    if (_mw.MSselect == "Undefined")
                    {
                        retVal = Result.Succeeded;
                        break;
                    }                    
                }
                if (_mw.MSselect == "RunSaveLocation")
                {
                    continue;
                }
                break;
            }
            return retVal;
        }

        /// <summary>
        /// Decides from the first duct in the document whether both MC pressure parameters exist,
        /// and only then shows the pressure-source question. With no ducts, First throws before the
        /// answer is cleared, so the answer read from project information stays as it was.
        /// </summary>
        void CheckMagiCadParameters()
        {
            _data.VersoMagiCADQuestionVisible = false;
            try
            {
                var collector = new FilteredElementCollector(_commandData.Application.ActiveUIDocument.Document).OfClass(typeof(Autodesk.Revit.DB.Mechanical.Duct));
                Duct duct = collector.First() as Duct;
                object staticPressure = ParameterZaltafen.Get(duct, "MC Ventilation Static Pressure");
                object totalPressure = ParameterZaltafen.Get(duct, "MC Ventilation Total Pressure");
                if (staticPressure != null && totalPressure != null)
                {
                    _data.VersoMagiCADQuestionVisible = true;
                }
                if (!_data.VersoMagiCADQuestionVisible) _data.VersoMagiCADQuestion = false;
            }
            catch { }
        }


        /// <summary>
        /// Reads flow and static pressure from one stored system and writes them into the input
        /// under keys chosen by the item's name, which is the Pick command that stored it; names
        /// matching no branch are ignored.
        /// </summary>
        void SetData(global::Obrobex.RevitAddin.PCW.PCWViewModelItem ms, ref global::Obrobex.Model.Input.v1._01.VersoInputFromRevit vp)
        {
            MechanicalSystem mSystem = ms.RevitObject as MechanicalSystem;
            // Both readings are converted from internal units; read failures are appended to
            // _extractionErrorList rather than thrown.
            double static_pressure = UnitZaltafen.ConvertFromAPI(UnitTypeId.Pascals, MechanicalSystemZaltafen.GetStaticPressure(mSystem, ref _extractionErrorList));
            double flow = UnitZaltafen.ConvertFromAPI(UnitTypeId.CubicMetersPerHour, MechanicalSystemZaltafen.GetFlow(mSystem, ref _extractionErrorList));

            // When the pressure-source question is answered yes, the system's own static pressure
            // is replaced by the larger MC duct pressure.
            if (_data.VersoMagiCADQuestion)
            {
                static_pressure = VentilationSystemPressureValue(mSystem);
            }

            // Only supply and extract carry a flow; outdoor and exhaust systems contribute
            // pressure only.
            if (ms.Name == "PickSupplyAirPressure")
            {
                vp.SetParameterValue("SupplyAirFlow", flow, UnitTypeId.CubicMetersPerHour);
                vp.SetParameterValue("SupplyAirPressure", static_pressure, UnitTypeId.Pascals);
            }

            else if (ms.Name == "PickExtractAirPressure")
            {
                vp.SetParameterValue("ExtractAirFlow", flow, UnitTypeId.CubicMetersPerHour);
                vp.SetParameterValue("ExtractAirPressure", static_pressure, UnitTypeId.Pascals);
            }

            else if (ms.Name == "PickOutdoorAirPressure")
            {
                vp.SetParameterValue("OutdoorAirPressure", static_pressure, UnitTypeId.Pascals);
            }

            else if (ms.Name == "PickExhaustAirPressure")
            {
                vp.SetParameterValue("ExhaustAirPressure", static_pressure, UnitTypeId.Pascals);
            }
        }

        /// <summary>
        /// Returns the larger of the system's highest MC static and highest MC total pressure in
        /// pascals. Example: 150 Pa static and 210 Pa total give 210.
        /// </summary>
        private double VentilationSystemPressureValue(MechanicalSystem msr)
        {
            double resultValue = 0;
            double staticPressureValue = RecalculateMagiCadParameter(msr, "MC Ventilation Static Pressure", UnitTypeId.Pascals);
            double totalPressureValue = RecalculateMagiCadParameter(msr, "MC Ventilation Total Pressure", UnitTypeId.Pascals);
            if (totalPressureValue > staticPressureValue)
            {
                resultValue = totalPressureValue;
            }
            else
            {
                resultValue = staticPressureValue;
            }
            return resultValue;
        }
        /// <summary>
        /// Writes the coordinates chosen in the current window back to the active project location
        /// in its own transaction; Run then rebuilds from the new location after "RunSaveLocation".
        /// </summary>
        public void SetLocation()
        {
            // ConvertToAPI takes the value first and the unit second, the reverse of ConvertFromAPI.
            double longitude = UnitZaltafen.ConvertToAPI(_mw.GetLocationNewLongitude(), UnitTypeId.Degrees);
            double latitude = UnitZaltafen.ConvertToAPI(_mw.GetLocationNewLatitude(), UnitTypeId.Degrees);

            using (Transaction tr = new Transaction(_commandData.Application.ActiveUIDocument.Document, "SetNewProjectPosition"))
            {
                tr.Start();
                _commandData.Application.ActiveUIDocument.Document.ActiveProjectLocation.GetSiteLocation().Latitude = latitude;
                _commandData.Application.ActiveUIDocument.Document.ActiveProjectLocation.GetSiteLocation().Longitude = longitude;
                // An empty display name keeps the existing place name while the coordinates still
                // change.
                if (!string.IsNullOrEmpty(_mw.LocationNewDisplayName))
                {
                    _commandData.Application.ActiveUIDocument.Document.ActiveProjectLocation.GetSiteLocation().PlaceName = _mw.LocationNewDisplayName;
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Builds the starting input with fixed design defaults; Run later replaces the outdoor
        /// temperatures and RunVerso the flows and pressures, while the humidities and indoor
        /// temperatures keep these values unless the window changes them.
        /// </summary>
        private static global::Obrobex.Model.Input.v1._01.VersoInputFromRevit SetVersoInputFromRevit()
        {
            global::Obrobex.Model.Input.v1._01.VersoInputFromRevit p = new global::Obrobex.Model.Input.v1._01.VersoInputFromRevit();
            p.Version = "1.01";
            p.SetParameterValue("OutdoorAirTemperatureWinter", -21, UnitTypeId.Celsius);
            p.SetParameterValue("OutdoorAirTemperatureSummer", 30, UnitTypeId.Celsius);
            p.SetParameterValue("OutdoorAirHumidityWinter", 90, UnitTypeId.Percentage);
            p.SetParameterValue("OutdoorAirHumiditySummer", 50, UnitTypeId.Percentage);
            p.SetParameterValue("IndoorAirTemperatureWinter", 21, UnitTypeId.Celsius);
            p.SetParameterValue("IndoorAirTemperatureSummer", 20, UnitTypeId.Celsius);
            p.SetParameterValue("IndoorAirHumidityWinter", 50, UnitTypeId.Percentage);
            p.SetParameterValue("IndoorAirHumiditySummer", 50, UnitTypeId.Percentage);
            p.SetParameterValue("SupplyAirFlow", 1500, UnitTypeId.CubicMetersPerHour);
            p.SetParameterValue("ExtractAirFlow", 1500, UnitTypeId.CubicMetersPerHour);
            p.SetParameterValue("OutdoorAirPressure", 0, UnitTypeId.Pascals);
            p.SetParameterValue("SupplyAirPressure", 0, UnitTypeId.Pascals);
            p.SetParameterValue("ExtractAirPressure", 0, UnitTypeId.Pascals);
            p.SetParameterValue("ExhaustAirPressure", 0, UnitTypeId.Pascals);
            return p;
        }
        /// <summary>
        /// Returns Cancelled when the pick yields no reference; otherwise stores the picked
        /// component so the following Run works in replace mode.
        /// </summary>
        internal Result RunUpdate()
        {
            var sel = UIDocumentZaltafen.PickObject(_uidoc, ObjectType.Element, _selUpdateFilter, "Select component");
            if (sel != null)
            {
                // A picked element that is not a FamilyInstance leaves _updateElement null, so Run
                // then places a new unit instead.
                _updateElement = _uidoc.Document.GetElement(sel.ElementId) as FamilyInstance;
                return Run();
            }
            else
            {
                return Result.Cancelled;
            }
        }

        private static void SetSystemParameterValue(global::Obrobex.RevitAddin.PCW.PCWViewModel versoData, ref Family family, string msName, int systemIndex)
        {
            global::Obrobex.RevitAddin.PCW.PCWViewModelItem mechanicalSystem = versoData.GetMechanicalSystem(msName);
            if (mechanicalSystem != null)
            {
                ParameterZaltafen.Set(family, BuiltInParameter.INVALID, "System " + systemIndex, (mechanicalSystem.RevitObject as Element).Id.IntegerValue);
            }
        }

        /// <summary>
        /// Rounds the same fourteen keys that SetVersoInputFromRevit sets, just before the input is
        /// serialized for the external tool.
        /// </summary>
        private void RoundData(ref global::Obrobex.Model.Input.v1._01.VersoInputFromRevit vp)
        {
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
        /// Raises max to any larger month and lowers min to any smaller one; a null month compares
        /// false both ways and is skipped.
        /// </summary>
        private void SetTempMinMax(ref double min, ref double max, double? monthT)
        {
            if (monthT > max)
            {
                max = (double)monthT;
            }
            if (monthT < min)
            {
                min = (double)monthT;
            }
        }
        /// <summary>
        /// Maps the component's four system parameters to the Pick commands in the order outdoor,
        /// supply, extract, exhaust, matching the names SetData(ms, ref vp) dispatches on.
        /// </summary>
        private void SetUpdateElementData()
        {
            AddMechanicalSystemFromUpdateElement("System 1", "PickOutdoorAirPressure");
            AddMechanicalSystemFromUpdateElement("System 2", "PickSupplyAirPressure");
            AddMechanicalSystemFromUpdateElement("System 3", "PickExtractAirPressure");
            AddMechanicalSystemFromUpdateElement("System 4", "PickExhaustAirPressure");
        }
        /// <summary>
        /// Skips a slot when the parameter is missing, its id is zero or negative, or the element
        /// is not a MechanicalSystem.
        /// </summary>
        private void AddMechanicalSystemFromUpdateElement(string parameterName, string msName)
        {
            object value = ParameterZaltafen.Get(_updateElement, parameterName);
            if (value != null)
            {
                int idValue = (int)value;
                if (idValue > 0)
                {
                    MechanicalSystem mSystem = ElementZaltafen.GetElement(_doc, idValue) as MechanicalSystem;
                    if (mSystem != null)
                    {
                        _data.AddMechanicalSystem(msName, mSystem, mSystem.Name);
                    }
                }
            }
        }


        /// <summary>
        /// Sets the selection filter to the wanted duct system type, lets the user pick a duct and
        /// stores its mechanical system under the command name; a cancelled pick stores nothing.
        /// </summary>
        private void SetData(DuctSystemType ds, string command, ref global::Obrobex.RevitAddin.PCW.UI.MainWindow mw, string statusPrompt)
        {
            _selFilter.SystemType2Select = ds;
            Reference sel = UIDocumentZaltafen.PickObject(_uidoc, ObjectType.Element, _selFilter, statusPrompt);
            if (sel != null)
            {
                Duct d = _uidoc.Document.GetElement(sel.ElementId) as Duct;
                MechanicalSystem mSystem = d.MEPSystem as MechanicalSystem;
                _data.AddMechanicalSystem(command, mSystem, mSystem.Name);
            }
            // The window is rebuilt in every case so it shows the updated view model; it takes
            // over the values that Run assigned to the closed one.
            mw = new global::Obrobex.RevitAddin.PCW.UI.MainWindow(_data, _activeProjectLocation)
            {
                Latitude = mw.Latitude,
                Longitude = mw.Longitude,
                ExecutingAssemblyPath = mw.ExecutingAssemblyPath,
                kvHubProjectLocation = mw.kvHubProjectLocation,
                VersoLaunch = mw.VersoLaunch,
                UpdateElement = mw.UpdateElement
            };
            mw.MSselect = "PickObject";
        }


        /// <summary>
        /// Order matters: systems are read into the input, read errors are shown, values are
        /// rounded, the input is written, the old output is removed, and the tool runs before
        /// placement reads its output.
        /// </summary>
        private Result RunVerso(global::Obrobex.RevitAddin.PCW.PCWViewModel versoData)
        {
            global::Obrobex.Model.Input.v1._01.VersoInputFromRevit vp = versoData.VersoInput;
            if (versoData.MechanicalSystems != null)
            {
                foreach (var ms in versoData.MechanicalSystems)
                {
                    SetData(ms, ref vp);
                }
            }
            ShowExtractionError();
            RoundData(ref vp);

            //Save input and write to start arguments
            var file = LocalApplicationDataKV.GetFilePathVersoRevit("Verso.xml", true);
            Zaltafen.Common.UtilitiesZaltafen.SerializeXml(vp, file, false);
            var ahuPath = LocalApplicationDataKV.GetFilePathVerso("AHU.exe", false);

            var ahuFolder = Path.GetDirectoryName(ahuPath);
            var output = Path.Combine(ahuFolder, @"Revit\Output\Output.xml");
            // A stale output is deleted first so that an Output.xml present after the tool exits
            // can only come from this run.
            if (System.IO.File.Exists(output)) { System.IO.File.Delete(output); }

            try
            {
                // The argument path is relative to WorkingDirectory, the directory that holds
                // AHU.exe.
                using (var p = new System.Diagnostics.Process()
                {
                    StartInfo = new System.Diagnostics.ProcessStartInfo()
                    {
                        FileName = "AHU.exe",
                        WorkingDirectory = ahuFolder,
                        Arguments = @"-Verso .\Revit\Verso.xml"
                    }
                })
                {
                    p.Start();
                    // Blocks until the external tool exits.
                    p.WaitForExit();
                }
            }
            catch
            {
                // Starting the process throws when AHU.exe cannot be launched; the user is offered
                // the download and nothing is placed.
                UtilitiesVerso.DownloadVersoDialog(translation.NotificationVersoNotFoundTitle, translation.NotificationVersoNotFound);
                return Result.Cancelled;
            }
            return FamilyInstancePlacement(versoData, output);
        }
        /// <summary>
        /// Builds one message listing every accumulated flow or pressure read failure by system
        /// name; error types other than Flow and StaticPressure add no line.
        /// </summary>
        private void ShowExtractionError()
        {
            if (_extractionErrorList.Any())
            {
                string errorMessage = translation.NotificationNotRead1 + ": " + Environment.NewLine;
                foreach (MechanicalSystemExtractionError item in _extractionErrorList)
                {
                    switch (item.ErrorType)
                    {
                        case ExtractionErrorType.Flow:
                            errorMessage += translation.NotificationFlowNotRead1 + " " + item.MechanicalSystemName + " " + translation.NotificationFlowNotRead2 + " " + Environment.NewLine;
                            break;
                        case ExtractionErrorType.Pressure:
                            errorMessage += translation.NotificationPressureNotRead1 + " " + item.MechanicalSystemName + " " + translation.NotificationPressureNotRead2 + " " + Environment.NewLine;
                            break;
                        default:
                            break;
                    }
                }
                errorMessage += Environment.NewLine + translation.NotificationNotRead2 + ".";
                Autodesk.Revit.UI.TaskDialog.Show(translation.NotificationNotReadTitle, errorMessage);
            }
        }
        /// <summary>
        /// Returns Cancelled with a notice when the tool produced no output; otherwise creates the
        /// family from the output text and either replaces _updateElement or prompts the user to
        /// place a new instance.
        /// </summary>
        private Result FamilyInstancePlacement(global::Obrobex.RevitAddin.PCW.PCWViewModel versoData, string fnOutput)
        {
            Result res = Result.Failed;
            if (System.IO.File.Exists(fnOutput))
            {
                FamilySymbol sym = null;
                string outputXml = System.IO.File.ReadAllText(fnOutput);

                if (this._updateElement != null)
                {
                    // The location point and id are taken before the family is created so the new
                    // instance lands where the old one stood.
                    XYZ point = ElementZaltafen.GetLocationPoint(this._updateElement).Point;
                    int id = this._updateElement.Id.IntegerValue;
                    res = FamilyXmlR.Create(_commandData, outputXml, true, ref sym, versoData, true);
                    if (res != Result.Succeeded) return res;
                    using (Transaction tr = new Transaction(_doc, "FamilyEdit"))
                    {
                        tr.Start();

                        // An inactive symbol must be activated, and the document regenerated,
                        // before NewFamilyInstance can use it.
                        if (!sym.IsActive)
                        {
                            sym.Activate();
                            _doc.Regenerate();
                        }
                        this._doc.Create.NewFamilyInstance(point, sym, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                        // The old component is deleted after the new one is placed; a failed
                        // delete is swallowed and the transaction still commits.
                        try { this._updateElement.Document.Delete(new ElementId(id)); }
                        catch { }
                        tr.Commit();
                    }
                }
                else
                {
                    // Create is retried while it returns Failed, at most three calls in all; any
                    // other non-success result is returned at once. Example: Failed, Failed,
                    // Failed raises tryCount to 3 and returns Failed.
                    int tryCount = 0;
                    while (true)
                    {
                        res = FamilyXmlR.Create(_commandData, outputXml, true, ref sym, versoData, false);
                        if (res != Result.Succeeded)
                        {
                            tryCount++;
                            if (res == Result.Failed && tryCount < 3) continue;
                            return res;
                        }
                        break;
                    }
                    kvLogService.Write(fnOutput, sym, global::Obrobex.Model.Log.ActionTypeEnum.Generated);

                    // The user places the new symbol interactively.
                    FamilyInstanceZaltafen.PromptForFamilyInstancePlacementZaltafen(_commandData, sym);

                    //Write Verso exist to project information
                    string sharedParametersFileLocation = Path.Combine(StartUp.ExecutingAssemblyFolder, @"Data\ObrobexVerso_SharedParam.txt");
                    // The shared-parameter file is resolved next to the add-in assembly, like the weather
                    // file, not in the working directory.
                    using (ParameterSharedZaltafen versoShareParam = new ParameterSharedZaltafen(_commandData, sharedParametersFileLocation))
                    {
                        using (Transaction tr = new Transaction(_commandData.Application.ActiveUIDocument.Document, "Verso Launch"))
                        {
                            tr.Start();
                            Parameter launchParameter = versoShareParam.GetOrCreateElemSharedParam(_commandData.Application.ActiveUIDocument.Document.ProjectInformation, "Verso Launch", "Project Information", SpecTypeId.String.Text, true, true);
                            // Stores the launch time as text; Run reads this parameter back into
                            // the window on the next start.
                            ParameterZaltafen.Set(launchParameter, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                            Parameter magiCadParameter = versoShareParam.GetOrCreateElemSharedParam(_commandData.Application.ActiveUIDocument.Document.ProjectInformation, "Verso MagiCAD Question", "Project Information", SpecTypeId.String.Text, true, true);
                            try
                            {
                                // Stores the answer as "True" or "False" so the next Run can read
                                // it back with Convert.ToBoolean.
                                ParameterZaltafen.Set(magiCadParameter, versoData.VersoMagiCADQuestion.ToString());
                            }
                            catch { }
                            tr.Commit();
                        }
                    }
                }
                return res;
            }
            else
            {
                TaskDialog.Show(translation.NotificationOperationCanceledTitle, translation.NotificationOperationCanceled);
                return Result.Cancelled;
            }
        }
    }
}
