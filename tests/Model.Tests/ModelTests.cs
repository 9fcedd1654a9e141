/*
 * Runs the Revit model code against an in-process Application and its documents. The static
 * constructor writes English application settings to the add-in's settings file and reloads them
 * before any test, so messages come from the English translations. Small helpers build millimetre
 * values, XML points and lines, and an ExternalCommandData over a document. boxXml describes a
 * whole family and drives the family-creation tests. Other tests build single elements in a family
 * document from the shipped template, check unit conversion of points, curves and parameter
 * values, and check that history written by the log service is read back.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Obrobex.Model;
using Obrobex.Model.Log;
using Obrobex.Model.Revit;
using Obrobex.Model.Revit.HUB.Services;
using Obrobex.Model.Revit.Services;
using Obrobex.Model.v01;
using Xunit;

namespace Model.Tests
{
    /// <summary>
    /// Every test creates its documents under the one static Application below.
    /// </summary>
    public class ModelTests
    {
        static readonly Application app = new Application();

        // The translations the code's messages come from: English settings, as the add-in writes them.
        static ModelTests()
        {
            var language = new Obrobex.Model.Config.Models.Application.Language { CultureCode = "en" };
            var settings = new Obrobex.Model.Config.Models.Application.ApplicationSettings { LanguageSettings = new Obrobex.Model.Config.Models.Application.LanguageSettings { SelectedLanguage = language, DefaultLanguage = language } };
            Zaltafen.Common.UtilitiesZaltafen.SerializeXml(settings, Obrobex.Model.Config.LocalApplicationDataKV.GetFilePathVersoRevit("Bin", "ApplicationSettings.xml"), true);
            // Reloads the file just written, so later reads of the language settings see English.
            Obrobex.Model.Config.LocalApplicationDataKV.UpdateSettings();
        }
        /// <summary>
        /// Revit's internal length unit is the foot, so Mm(304.8) is 1.
        /// </summary>
        static double Mm(double mm) => UnitUtils.ConvertToInternalUnits(mm, UnitTypeId.Millimeters);
        /// <summary>
        /// Inner text of an XYZXml element; the numbers stay in the XML's units, millimetres for a
        /// metric document.
        /// </summary>
        static string P(double x, double y, double z) => $"<X>{x}</X><Y>{y}</Y><Z>{z}</Z>";
        /// <summary>
        /// A Line CurveXml between two points built with P; the four calls in boxXml form a closed
        /// 1000 x 500 rectangle.
        /// </summary>
        static string Ln(string a, string b) => $"<CurveXml><Type>Line</Type><Point0>{a}</Point0><Point1>{b}</Point1></CurveXml>";

        // A box family: one type-parameter (air flow, 100 L/s), one type, one 1000 x 500 x 300 mm extrusion.
        static readonly string boxXml = "<FamilyXml><Template>Metric Mechanical Equipment</Template><Name>Box</Name>"
            + "<Types><FamilyTypeXml><Name>A</Name></FamilyTypeXml></Types>"
            + "<FamilyParameters><FamilyParameterXml><Name>Air</Name><BuiltInParameterGroup>PG_MECHANICAL_AIRFLOW</BuiltInParameterGroup><ParameterType>HVACAirflow</ParameterType><isInstance>false</isInstance></FamilyParameterXml></FamilyParameters>"
            + "<FamilyTypeParameterValues><FamilyTypeParameterValueXml><ParameterName>Air</ParameterName><ValueDouble>100</ValueDouble></FamilyTypeParameterValueXml></FamilyTypeParameterValues>"
            + "<Elements><ElementXml><TypeName>Extrusion</TypeName>"
            + "<ElementParameters><ElementParameterXml><Name>Extrusion End</Name><BuiltInParameter>EXTRUSION_END_PARAM</BuiltInParameter><ValueDouble>300</ValueDouble></ElementParameterXml></ElementParameters>"
            + "<Properties><ElementParameterXml><Name>IsSolid</Name><ValueBoolean>true</ValueBoolean></ElementParameterXml></Properties>"
            + $"<Plane><Normal>{P(0, 0, 1)}</Normal><Origin>{P(0, 0, 0)}</Origin></Plane>"
            + "<Profile><Curves><ArrayOfCurveXml>" + Ln(P(0, 0, 0), P(1000, 0, 0)) + Ln(P(1000, 0, 0), P(1000, 500, 0))
            + Ln(P(1000, 500, 0), P(0, 500, 0)) + Ln(P(0, 500, 0), P(0, 0, 0)) + "</ArrayOfCurveXml></Curves></Profile>"
            + "</ElementXml></Elements><ElementsV01 /></FamilyXml>";

        // the family template shipped beside Obrobex.Model.dll
        static readonly string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RTF", "Metric Mechanical Equipment.rft");

        /// <summary>
        /// Makes the document the active UI document, so code under test can reach it through the
        /// command data.
        /// </summary>
        static ExternalCommandData Command(Document document) => new ExternalCommandData(new UIApplication(app) { ActiveUIDocument = new UIDocument(document) });

        [Fact]
        public void FamilyXmlCreatesTheFamilyInTheProject()
        {
            var project = new Document("Project", false, app);
            var command = Command(project);

            FamilySymbol symbol = null;
            // Starting from null, the ref parameter returns the created family type.
            Assert.Equal(Result.Succeeded, FamilyXmlR.Create(command, boxXml, true, ref symbol));
            // a second run replaces the family of that name
            Assert.Equal(Result.Succeeded, FamilyXmlR.Create(command, boxXml, true, ref symbol, null, true));

            // Single shows that the second run replaced the family rather than adding a second
            // one.
            var family = new FilteredElementCollector(project).OfClass(typeof(Family)).Single();
            Assert.Equal("Box", family.Name);
            Assert.Equal("A", symbol.Name);
            Assert.Same(family, symbol.Family);
            // The XML value 100 for an airflow parameter is taken as 100 L/s and stored in
            // internal units.
            Assert.Equal(UnitUtils.ConvertToInternalUnits(100, UnitTypeId.LitersPerSecond), symbol.LookupParameter("Air").AsDouble(), 9);

            // the geometry part of the same XML, built in a family document
            var item = (FamilyXml)Zaltafen.Common.UtilitiesZaltafen.DeserializeXml(typeof(FamilyXml), boxXml);
            // Builds a family document from the template beside the add-in; the element has to be
            // created inside an open transaction.
            var familyDocument = app.NewFamilyDocument(template);
            using (var t = new Transaction(familyDocument, "Build"))
            {
                t.Start();
                // Only the first element in the XML, the extrusion, is built here.
                ElementXmlR.Create(command, familyDocument, item.Elements[0]);
                t.Commit();
            }
            var extrusion = new FilteredElementCollector(familyDocument).OfClass(typeof(Extrusion)).Cast<Extrusion>().Single();
            Assert.True(extrusion.IsSolid);
            // Extrusion End 300 in the XML becomes an end offset of 300 mm.
            Assert.Equal(Mm(300), extrusion.EndOffset, 9);
            var solid = extrusion.get_Geometry(new Options()).OfType<Solid>().Single();
            // A volume of 1000 x 500 x 300 mm, in cubic feet, shows that the four profile lines
            // closed into one rectangle extruded to the full end offset.
            Assert.Equal(Mm(1000) * Mm(500) * Mm(300), solid.Volume, 9);
        }

        [Fact]
        public void AMissingTemplateFailsTheFamilyCreation()
        {
            var project = new Document("Project", false, app);
            FamilySymbol symbol = null;
            // With the template name replaced, the template lookup fails and creation throws
            // Revit's FileNotFoundException.
            Assert.Throws<Autodesk.Revit.Exceptions.FileNotFoundException>(() => FamilyXmlR.Create(Command(project), boxXml.Replace("Metric Mechanical Equipment", "Unit"), true, ref symbol));
            // The failed creation leaves no family behind in the project.
            Assert.Empty(new FilteredElementCollector(project).OfClass(typeof(Family)));
        }

        [Fact]
        public void ConvertersRoundTripMillimetresAndFeet()
        {
            var metric = new Document("Metric", false, app);
            // In a metric document XML lengths are millimetres: 304.8 becomes 1 ft and -1000
            // becomes -1000 / 304.8 ft.
            XYZ point = XYZXmlR.ToXyz(new XYZXml { X = 304.8, Y = -1000, Z = 0 }, metric);
            Assert.True(point.IsAlmostEqualTo(new XYZ(1, -1000 / 304.8, 0)));
            XYZXml back = XYZXmlR.ToXml(point, metric);
            // Rounding to 9 places absorbs the floating-point error of converting there and back.
            Assert.Equal(new[] { 304.8, -1000, 0 }, new[] { back.X, back.Y, back.Z }.Select(v => Math.Round(v, 9)));

            // Arc angles are degrees in the XML, so 0 to 90 becomes 0 to π/2 radians; the radius
            // of 500 is millimetres.
            var arcXml = new CurveXml { Type = "Arc", Center = new XYZXml(), Normal = new XYZXml { Z = 1 }, Radius = 500, EndParameter0 = 0, EndParameter1 = 90 };
            var arc = (Arc)CurveXmlR.ToCurve(arcXml, metric);
            Assert.Equal(Mm(500), arc.Radius, 9);
            Assert.Equal(Math.PI / 2, arc.GetEndParameter(1), 9);
            // Converting back yields millimetres and degrees again.
            CurveXml arcBack = CurveXmlR.GetItem(arc, metric);
            Assert.Equal(new[] { 500.0, 0, 90 }, new[] { arcBack.Radius, arcBack.EndParameter0, arcBack.EndParameter1 }.Select(v => Math.Round(v, 9)));

            // an imperial document shows lengths in feet: no length conversion
            var imperial = new Document("Imperial", false, app, UnitSystem.Imperial);
            // X = 304.8 stays 304.8 ft, where a metric document would give 1 ft.
            Assert.Equal(304.8, XYZXmlR.ToXyz(new XYZXml { X = 304.8 }, imperial).X, 9);
            var line = Line.CreateBound(XYZ.Zero, new XYZ(2, 0, 0));
            // The line's end at 2 ft is written out as 2.
            Assert.Equal(2, CurveXmlR.GetItem(line, imperial).Point1.X, 9);
            // unbound arcs (circles) are not expressed
            Assert.Null(CurveXmlR.GetItem(Arc.Create(XYZ.Zero, 1, 0, 2 * Math.PI, XYZ.BasisX, XYZ.BasisY), metric));
        }

        [Fact]
        public void ParameterValuesTakeTheXmlUnitOrTheParameterUnit()
        {
            var document = new Document("Project", false, app);
            // The element carries a built-in flow parameter, a length parameter and a text
            // parameter, so each lookup path can be tried.
            var element = document.AddElement(new Element());
            element.AddParameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM);
            element.AddParameter("Width", SpecTypeId.Length);
            element.AddParameter("Note", SpecTypeId.String.Text);
            using (var t = new Transaction(document, "Set"))
            {
                t.Start();
                // With the unit given, 360 m³/h is 360 / 3600 = 0.1 m³/s.
                ElementParameterXmlR.SetRevit(new ElementParameterXml { BuiltInParameter = "RBS_DUCT_FLOW_PARAM", ValueDouble = 360, DisplayUnitType = UnitTypeId.CubicMetersPerHour.TypeId }, element);
                Assert.Equal(UnitUtils.ConvertToInternalUnits(0.1, UnitTypeId.CubicMetersPerSecond), element.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM).AsDouble(), 9);
                // Without a unit, 100 is read in the parameter's own unit, here litres per second.
                ElementParameterXmlR.SetRevit(new ElementParameterXml { BuiltInParameter = "RBS_DUCT_FLOW_PARAM", ValueDouble = 100 }, element);
                Assert.Equal(UnitUtils.ConvertToInternalUnits(100, UnitTypeId.LitersPerSecond), element.get_Parameter(BuiltInParameter.RBS_DUCT_FLOW_PARAM).AsDouble(), 9);
                // INVALID: found by name among the non-built-in parameters
                ElementParameterXmlR.SetRevit(new ElementParameterXml { Name = "Width", BuiltInParameter = "INVALID", ValueDouble = 600 }, element);
                // A length without a unit is taken as millimetres: 600 becomes Mm(600).
                Assert.Equal(Mm(600), element.LookupParameter("Width").AsDouble(), 9);
                ElementParameterXmlR.SetRevit(new ElementParameterXml { Name = "Note", BuiltInParameter = "INVALID", ValueString = "Fan" }, element);
                Assert.Equal("Fan", element.LookupParameter("Note").AsString());
                t.Commit();
            }
        }

        [Fact]
        public void ExportedBoxBecomesAnExtrusionOfItsOutline()
        {
            // Built from the same template as the first test, so it gets the same family setup.
            var familyDocument = app.NewFamilyDocument(template);
            // a box standing on the YZ plane: a 400 wide, 200 high outline (width along normal x Z) extruded 300 along X
            var box = new ElementVerso { ElementType = "Extrusion", Geometry = new Geometry { Type = "Box", ZDirection = "Heigth", Heigth = 200, Width = 400, Depth = 300, Solid = true, Origin = new XYZXml(), Normal = new XYZXml { X = 1 } } };
            using (var t = new Transaction(familyDocument, "Build"))
            {
                t.Start();
                ElementXmlR.Create(Command(familyDocument), familyDocument, box);
                t.Commit();
            }
            var extrusion = new FilteredElementCollector(familyDocument).OfClass(typeof(Extrusion)).Cast<Extrusion>().Single();
            // Depth 300 along the normal becomes the end offset, and volume 400 x 200 x 300 mm
            // confirms the outline size.
            Assert.Equal(Mm(300), extrusion.EndOffset, 9);
            var solid = extrusion.get_Geometry(new Options()).OfType<Solid>().Single();
            Assert.Equal(Mm(400) * Mm(200) * Mm(300), solid.Volume, 9);
            // A face with normal +X at X = 300 mm shows the extrusion runs from the origin along
            // the positive normal.
            Assert.Contains(solid.Faces.Cast<PlanarFace>(), f => f.FaceNormal.IsAlmostEqualTo(XYZ.BasisX) && Math.Abs(f.Origin.X - Mm(300)) < 1e-9);
        }

        [Theory]
        [InlineData("<ElementsV01><ElementVerso><ElementType>Sweep</ElementType></ElementVerso>")]
        [InlineData("<ElementsV01><ElementVerso><ElementType>Extrusion</ElementType><Geometry><Type>Box</Type><Origin /><Normal><Z>1</Z></Normal></Geometry></ElementVerso>")]
        [InlineData("<Elements><ElementXml><TypeName>FamilyInstance</TypeName><Properties><ElementParameterXml><Name>Symbol</Name><ValueString>Door</ValueString></ElementParameterXml></Properties>"
            + "<ElementParameters><ElementParameterXml><Name>Width</Name><BuiltInParameter>INVALID</BuiltInParameter></ElementParameterXml></ElementParameters></ElementXml>")]
        public void AnUnknownTypeOutlineOrSymbolIsSkippedAndTheFamilyIsBuilt(string listWithElement)
        {
            // Takes the snippet's opening tag, everything up to and including the first '>', for
            // example <ElementsV01> or <Elements>.
            string list = listWithElement.Substring(0, listWithElement.IndexOf('>') + 1);
            // The self-closing ElementsV01 is expanded first so it has an opening tag. The replace
            // then inserts the snippet right after that tag, and the list's own closing tag closes
            // it, so an ElementXml snippet lands before the box's extrusion.
            string xml = boxXml.Replace("<ElementsV01 />", "<ElementsV01></ElementsV01>").Replace(list, listWithElement);
            FamilySymbol symbol = null;
            // The three cases are an unknown element type, a box without sizes, and an instance of
            // an unknown symbol with an invalid parameter; each is skipped and creation still
            // succeeds.
            Assert.Equal(Result.Succeeded, FamilyXmlR.Create(Command(new Document("Project", false, app)), xml, true, ref symbol));
        }

        [Fact]
        public void AHorizontalPlaneGetsAxesThatLieInIt()
        {
            var circle = new ElementVerso { Geometry = new Geometry { Type = "Circle", Origin = new XYZXml(), Normal = new XYZXml { Z = 1 } } };
            // ToXml is non-public and static, so it is called by reflection with the element and a
            // document.
            var plane = (PlaneXml)typeof(PlaneXmlR).GetMethod("ToXml", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { circle, new Document("Project", false, app) });
            XYZ x = new XYZ(plane.XVec.X, plane.XVec.Y, plane.XVec.Z), y = new XYZ(plane.YVec.X, plane.YVec.Y, plane.YVec.Z);
            // With normal +Z, the cross product of the two axes must be +Z, so both axes lie in
            // the horizontal plane and keep a right-handed order.
            Assert.True(x.CrossProduct(y).Normalize().IsAlmostEqualTo(XYZ.BasisZ));
        }

        [Fact]
        public void LoggedHistoryIsReadBack()
        {
            // A unique category keeps entries left in the shared history by earlier runs out of
            // the lookups.
            string category = "Test " + Guid.NewGuid().ToString("N");
            // A fixed time to the second lets the later writes share it exactly.
            var date = new DateTime(2024, 5, 6, 7, 8, 9);
            string output = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            File.WriteAllText(output, "<FamilyXml />");

            kvLogService.Write(category, "Box - A", ActionTypeEnum.Generated, date, "Success", output);

            // GetHistoryData(null) returns every history entry; the category filter picks out this
            // run's one.
            var entry = BIMLibraryService.GetHistoryData(null).Single(h => h.Category == category);
            Assert.Equal(ActionTypeEnum.Generated, entry.ActionType);
            Assert.Equal("Box - A", entry.FamilyAndType);
            Assert.Equal(date, entry.Date);
            // The entry holds a path to a stored output whose content matches the file written
            // above.
            Assert.Equal("<FamilyXml />", File.ReadAllText(entry.LogHistory.OutputXMLPath));

            // further entries of the same second, with or without an output, are kept beside the first
            kvLogService.Write(category, "Box - B", ActionTypeEnum.Generated, date, "Success");
            // A write in the same second without an output adds a second entry instead of
            // replacing the first.
            Assert.Equal(2, BIMLibraryService.GetHistoryData(null).Count(h => h.Category == category));
            File.WriteAllText(output, "<Second />");
            kvLogService.Write(category, "Box - C", ActionTypeEnum.Generated, date, "Success", output);
            // The source file is rewritten before the third write, so its entry's stored output
            // has the new content.
            Assert.Equal("<Second />", File.ReadAllText(BIMLibraryService.GetHistoryData(null).Single(h => h.Category == category && h.FamilyAndType == "Box - C").LogHistory.OutputXMLPath));
            // The first entry still reads the old content, so each write keeps its own copy of the
            // output rather than the source path.
            Assert.Equal("<FamilyXml />", File.ReadAllText(entry.LogHistory.OutputXMLPath));
        }
    }
}
