// Stand-in of the host program (Revit): the document of a host run, filled from a model file in the stand-in's
// own plain format, one statement a line (Revit's own project files are not read):
//   # a comment; blank lines are skipped
//   site <latitude> <longitude>              the project's site, in degrees
//   project                                  the project information element takes the parameters that follow
//   system <DuctSystemType> <name>           a mechanical system (SupplyAir, ReturnAir, ExhaustAir, OtherAir)
//   ducttype <name>                          a duct type
//   duct <name>                              a duct of the last duct type, in the last system
//   param <name>[:<spec>] <value> [<unit>]   a parameter of the last element. A BuiltInParameter name keeps its
//                                            own data type; another name is a project parameter of the SpecTypeId
//                                            named (Number by default, Text for a value that is no number). A
//                                            number is in the UnitTypeId named, else in internal units.
// A value or name with spaces is written in double quotes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace RevitHost
{
    public static class ModelFile
    {
        public static Document Load(string path, Autodesk.Revit.ApplicationServices.Application application)
        {
            var document = new Document(Path.GetFileNameWithoutExtension(path), false, application);
            Element last = null;
            MechanicalSystem system = null;
            DuctType ductType = null;
            int number = 0;
            var transaction = new Transaction(document, "Open model");
            transaction.Start();
            foreach (string line in File.ReadAllLines(path))
            {
                number++;
                List<string> words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>()
                    .Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToList();
                if (words.Count == 0 || words[0].StartsWith("#")) continue;
                string rest = string.Join(" ", words.Skip(1));
                try
                {
                    switch (words[0])
                    {
                        case "site":
                            document.SiteLocation.Latitude = Number(words[1]) * Math.PI / 180;
                            document.SiteLocation.Longitude = Number(words[2]) * Math.PI / 180;
                            break;
                        case "project":
                            last = document.ProjectInformation;
                            break;
                        case "system":
                            var systemType = (DuctSystemType)Enum.Parse(typeof(DuctSystemType), words[1]);
                            last = system = document.AddElement(new MechanicalSystem(systemType) { Name = string.Join(" ", words.Skip(2)) });
                            break;
                        case "ducttype":
                            last = ductType = document.AddElement(new DuctType { Name = rest });
                            break;
                        case "duct":
                            ductType = ductType ?? document.AddElement(new DuctType());
                            last = document.AddElement(new Duct(ductType) { MEPSystem = system, Name = rest });
                            break;
                        case "param":
                            if (last == null) throw new FormatException("no element before the parameter");
                            AddParameter(last, words[1], words[2], words.Count > 3 ? words[3] : null);
                            break;
                        default:
                            throw new FormatException("unknown statement " + words[0]);
                    }
                }
                catch (Exception e) when (e is FormatException || e is ArgumentException || e is ArgumentOutOfRangeException || e is Autodesk.Revit.Exceptions.ApplicationException)
                {
                    throw new FormatException(path + ", line " + number + ": " + e.Message, e);
                }
            }
            transaction.Commit();
            return document;
        }

        static void AddParameter(Element element, string name, string text, string unit)
        {
            string[] nameAndSpec = name.Split(':');
            if (Enum.TryParse(nameAndSpec[0], out BuiltInParameter builtIn) && nameAndSpec.Length == 1)
            {
                element.AddParameter(builtIn, Value(element.AddParameter(builtIn).StorageType, text, unit));
                return;
            }
            bool isNumber = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _);
            ForgeTypeId spec = nameAndSpec.Length > 1 ? (ForgeTypeId)Find(typeof(SpecTypeId), nameAndSpec[1]) : isNumber ? SpecTypeId.Number : SpecTypeId.String.Text;
            StorageType storage = new Element().AddParameter(nameAndSpec[0], spec).StorageType;
            element.AddParameter(nameAndSpec[0], spec, Value(storage, text, unit));
        }

        static object Value(StorageType storage, string text, string unit)
        {
            switch (storage)
            {
                case StorageType.String: return text;
                case StorageType.Integer: return int.Parse(text, CultureInfo.InvariantCulture);
                case StorageType.ElementId: return new ElementId(int.Parse(text, CultureInfo.InvariantCulture));
                default:
                    double value = Number(text);
                    return unit == null ? value : UnitUtils.ConvertToInternalUnits(value, (ForgeTypeId)Find(typeof(UnitTypeId), unit));
            }
        }

        static double Number(string text) => double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);

        /// <summary>A static ForgeTypeId property of the class or of its nested classes, by name.</summary>
        static object Find(Type type, string name)
        {
            PropertyInfo property = new[] { type }.Concat(type.GetNestedTypes())
                .Select(t => t.GetProperty(name, BindingFlags.Public | BindingFlags.Static)).FirstOrDefault(p => p != null);
            if (property == null) throw new FormatException("no " + type.Name + "." + name);
            return property.GetValue(null);
        }
    }
}
