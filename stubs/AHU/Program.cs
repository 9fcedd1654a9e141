// Stand-in of the outside AHU design program (AHU.exe), not the maker's program: the parameter collection
// wizard starts it as `AHU.exe -Verso .\Revit\Verso.xml` in the folder that holds it. It reads the wizard's
// VersoInputFromRevit, sizes a plain air-handling unit from it and writes Revit\Output\Output.xml (relative to
// the working directory), a FamilyXml that FamilyXmlR.Create turns into a family: one box extrusion, its type
// named by FamilyTypeName, its values as ObjectParameters and the flow/pressure parameters declared.
// Sizing: two stacked decks (supply over extract), each with the cross-section that passes the larger air
// flow at 2.5 m/s face velocity (1.5 : 1 width to height, rounded up to 50 mm, 50 mm casing); the length is
// the sum of its sections: filter, fan, heat recovery, a heater when winter outdoor air is colder than indoor
// air, a cooler when summer outdoor air is warmer. On a missing or invalid input it writes nothing, prints the
// error to stderr and exits 1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Autodesk.Revit.DB;
using Obrobex.Model;
using Obrobex.Model.Input.v1._01;
using Zaltafen.Common;
using ObjectParameter = Obrobex.Model.v01.ObjectParameter;

namespace AHU
{
    public static class Program
    {
        const double FaceVelocity = 2.5;        // m/s
        const double Casing = 50, Step = 50;    // mm
        const double HeatRecoveryEfficiency = 0.75, AirDensity = 1.2, AirHeatCapacity = 1.006; // -, kg/m³, kJ/(kg·K)
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static int Main(string[] args)
        {
            try
            {
                int i = Array.FindIndex(args, a => string.Equals(a, "-Verso", StringComparison.OrdinalIgnoreCase));
                if (i < 0 || i + 1 >= args.Length) throw new ArgumentException("usage: AHU.exe -Verso <input xml>");
                // The wizard passes a Windows path (.\Revit\Verso.xml): backslashes become this platform's separator.
                string input = Path.GetFullPath(Path.Combine(Environment.CurrentDirectory, args[i + 1].Replace('\\', Path.DirectorySeparatorChar)));
                // Mono's Process.Start unescapes the argument string, so `.\Revit\Verso.xml` arrives as `.RevitVerso.xml`:
                // then the file is looked for by matching the folder and file names that make up the argument in turn.
                if (!File.Exists(input)) input = Unescaped(Environment.CurrentDirectory, args[i + 1]) ?? throw new FileNotFoundException("input not found: " + input);
                VersoInputFromRevit vp;
                try { vp = UtilitiesZaltafen.DeserializeXml(typeof(VersoInputFromRevit), File.ReadAllText(input)) as VersoInputFromRevit; }
                catch (InvalidOperationException e) { throw new InvalidDataException("not a VersoInputFromRevit: " + (e.InnerException ?? e).Message); }
                if (vp?.MainParameters == null || vp.MainParameters.Count == 0) throw new InvalidDataException("no MainParameters in " + input);

                FamilyXml family = Design(vp);
                string output = Path.Combine(Environment.CurrentDirectory, "Revit", "Output", "Output.xml");
                Directory.CreateDirectory(Path.GetDirectoryName(output));
                // Serialized whole before the file is written, as UTF-8 with a matching declaration.
                var xml = new MemoryStream();
                new System.Xml.Serialization.XmlSerializer(typeof(FamilyXml)).Serialize(xml, family);
                File.WriteAllBytes(output, xml.ToArray());
                Console.WriteLine("AHU stand-in: wrote " + output + " (" + family.Name + ", type " + family.FamilyTypeName + ")");
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("AHU stand-in: " + e.Message);
                return 1;
            }
        }

        static string Unescaped(string dir, string rest)
        {
            if (rest.StartsWith(".") && !File.Exists(Path.Combine(dir, rest)) && Unescaped(dir, rest.Substring(1)) is string found) return found;
            foreach (string entry in Directory.EnumerateFileSystemEntries(dir))
            {
                string name = Path.GetFileName(entry);
                if (name == rest && File.Exists(entry)) return entry;
                if (name.Length < rest.Length && rest.StartsWith(name, StringComparison.Ordinal) && Directory.Exists(entry)
                    && Unescaped(entry, rest.Substring(name.Length)) is string inner) return inner;
            }
            return null;
        }

        /// <summary>An input value in the unit wanted; a missing unit means the value is already in it.</summary>
        static double Value(VersoInputFromRevit vp, string name, ForgeTypeId unit, bool required = false)
        {
            var p = vp.GetParameter(name);
            if (p == null)
            {
                if (required) throw new InvalidDataException("missing input parameter " + name);
                return 0;
            }
            if (double.IsNaN(p.Value) || double.IsInfinity(p.Value)) throw new InvalidDataException(name + " is not a number");
            return p.Unit == null || p.Unit.Empty() ? p.Value : UnitUtils.Convert(p.Value, p.Unit, unit);
        }

        static double Up(double mm) => Math.Max(Step, Math.Ceiling(mm / Step) * Step);
        static string F(double v, string format = "0") => v.ToString(format, Inv);

        static FamilyXml Design(VersoInputFromRevit vp)
        {
            double supply = Value(vp, "SupplyAirFlow", UnitTypeId.CubicMetersPerHour, true);
            double extract = Value(vp, "ExtractAirFlow", UnitTypeId.CubicMetersPerHour, true);
            if (supply < 0 || extract < 0 || Math.Max(supply, extract) <= 0) throw new InvalidDataException("the air flows must be positive (supply " + supply + ", extract " + extract + " m³/h)");
            double tOutW = Value(vp, "OutdoorAirTemperatureWinter", UnitTypeId.Celsius), tOutS = Value(vp, "OutdoorAirTemperatureSummer", UnitTypeId.Celsius);
            double tInW = Value(vp, "IndoorAirTemperatureWinter", UnitTypeId.Celsius), tInS = Value(vp, "IndoorAirTemperatureSummer", UnitTypeId.Celsius);

            // Cross-section of one deck: area = flow / face velocity, width = 1.5 x height.
            double area = Math.Max(supply, extract) / 3600 / FaceVelocity * 1e6; // mm²
            double deckHeight = Up(Math.Sqrt(area / 1.5));
            double deckWidth = Up(area / deckHeight);
            double width = deckWidth + 2 * Casing, height = 2 * deckHeight + 3 * Casing;
            double velocity = Math.Max(supply, extract) / 3600 / (deckWidth * deckHeight / 1e6);

            // Sections along the air path; heat recovery grows with the deck (a plate exchanger's diagonal).
            var sections = new List<string> { "Filter", "Fan", "Heat recovery" };
            double length = 600 + 800 + Up(Math.Max(900, Math.Sqrt(2) * deckHeight));
            double supplyAfterRecovery = tOutW + HeatRecoveryEfficiency * (tInW - tOutW);
            double heating = AirDensity * AirHeatCapacity * supply / 3600 * Math.Max(0, tInW - supplyAfterRecovery); // kW
            double cooling = AirDensity * AirHeatCapacity * supply / 3600 * Math.Max(0, tOutS - tInS);              // kW, sensible
            if (heating > 0) { sections.Add("Heater"); length += 400; }
            if (cooling > 0) { sections.Add("Cooler"); length += 600; }
            length += 2 * Casing;

            string size = F(width) + "x" + F(height) + "x" + F(length);
            var f = new FamilyXml
            {
                Template = "Metric Mechanical Equipment",
                Name = "Verso AHU " + size,
                FamilyTypeName = "Supply " + F(supply) + " Extract " + F(extract),
                Types = new List<FamilyTypeXml>(),
                FamilyParameters = new List<FamilyParameterXml>(),
                FamilyTypeParameterValues = new List<FamilyTypeParameterValueXml>(),
                ObjectParameters = new List<ObjectParameter>(),
                Elements = new List<ElementXml> { Box(length, width, height) },
                ElementsV01 = new List<Obrobex.Model.v01.ElementVerso>(),
            };

            // Numbers in the family document's metric display units: air flow L/s, pressure Pa.
            void Number(string name, string group, string type, double value)
            {
                f.FamilyParameters.Add(new FamilyParameterXml { Name = name, BuiltInParameterGroup = group, ParameterType = type, isInstance = false });
                f.ObjectParameters.Add(new ObjectParameter { Name = name, ValueDouble = value });
            }
            void Text(string name, string value)
            {
                f.FamilyParameters.Add(new FamilyParameterXml { Name = name, BuiltInParameterGroup = "PG_IDENTITY_DATA", ParameterType = "Text", isInstance = false });
                f.ObjectParameters.Add(new ObjectParameter { Name = name, ValueString = value });
            }
            Number("Supply Air Flow", "PG_MECHANICAL_AIRFLOW", "HVACAirflow", UnitUtils.Convert(supply, UnitTypeId.CubicMetersPerHour, UnitTypeId.LitersPerSecond));
            Number("Extract Air Flow", "PG_MECHANICAL_AIRFLOW", "HVACAirflow", UnitUtils.Convert(extract, UnitTypeId.CubicMetersPerHour, UnitTypeId.LitersPerSecond));
            foreach (string side in new[] { "Outdoor", "Supply", "Extract", "Exhaust" })
                Number(side + " Air Pressure", "PG_MECHANICAL_AIRFLOW", "HVACPressure", Value(vp, side + "AirPressure", UnitTypeId.Pascals));
            foreach (string season in new[] { "Winter", "Summer" })
                foreach (string side in new[] { "Outdoor", "Indoor" })
                    Text(side + " Air " + season, F(Value(vp, side + "AirTemperature" + season, UnitTypeId.Celsius), "0.#") + " °C, "
                        + F(Value(vp, side + "AirHumidity" + season, UnitTypeId.Percentage), "0.#") + " %");
            Text("Unit Size", size + " mm");
            Text("Face Velocity", F(velocity, "0.00") + " m/s");
            Text("Sections", string.Join(", ", sections));
            Text("Heating Capacity", F(heating, "0.0") + " kW");
            Text("Cooling Capacity", F(cooling, "0.0") + " kW");
            return f;
        }

        /// <summary>
        /// The casing: a rectangle length (X) by width (Y) on the level plane, extruded up by height, in mm, the
        /// form of Model.Tests' box (ElementXml with Profile, Plane, IsSolid and Extrusion End).
        /// </summary>
        static ElementXml Box(double length, double width, double height)
        {
            XYZXml P(double x, double y) => new XYZXml { X = x, Y = y, Z = 0 };
            CurveXml Line(XYZXml a, XYZXml b) => new CurveXml { Type = "Line", Point0 = a, Point1 = b };
            XYZXml p0 = P(0, 0), p1 = P(length, 0), p2 = P(length, width), p3 = P(0, width);
            return new ElementXml
            {
                TypeName = "Extrusion",
                ElementParameters = new List<ElementParameterXml>
                {
                    new ElementParameterXml { Name = "Extrusion Start", BuiltInParameter = "EXTRUSION_START_PARAM", ValueDouble = 0 },
                    new ElementParameterXml { Name = "Extrusion End", BuiltInParameter = "EXTRUSION_END_PARAM", ValueDouble = height },
                },
                Properties = new List<ElementParameterXml> { new ElementParameterXml { Name = "IsSolid", ValueBoolean = true } },
                Plane = new PlaneXml { Normal = new XYZXml { Z = 1 }, Origin = P(0, 0) },
                Profile = new CurveArrArrayXml { Curves = new List<List<CurveXml>> { new List<CurveXml> { Line(p0, p1), Line(p1, p2), Line(p2, p3), Line(p3, p0) } } },
            };
        }
    }
}
