/*
 * The static constructor writes English settings once for the class. Library copies the Library
 * test data into a new temporary folder, moves its addresses to a file server on a free port,
 * points FAMILY_LIST_URL there and returns the started server, which each test disposes through
 * using. BIMLibraryService then reads the list from that address, loads a chosen family into a new
 * project, and builds the bill of materials from a project's typed elements; the support mail goes
 * to a netDumbster server.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using netDumbster.smtp;
using Obrobex.Model.Config;
using Obrobex.Model.Log;
using Obrobex.Model.Revit.HUB.Services;
using Xunit;
using Zaltafen.Common;
using LibraryFamily = Obrobex.Model.Revit.HUB.Models.Family;

namespace Hub.Tests
{
    // The non-WPF steps under the HUB pages: the BIM library read from stubs/LocalServer serving
    // the hand-made Library folder, a family downloaded into a stand-in project and its history entry,
    // and the support page's mail sent with the config's mail host.
    public class HubTests
    {
        /// <summary>
        /// One application shared by every project the tests create.
        /// </summary>
        static readonly Application app = new Application();

        // The translations the code's messages come from: English settings, as the add-in writes them;
        // dialogs read no answer.
        static HubTests()
        {
            var language = new Obrobex.Model.Config.Models.Application.Language { CultureCode = "en" };
            // Selected and default are the same English language, so every lookup resolves in
            // English.
            var settings = new Obrobex.Model.Config.Models.Application.ApplicationSettings { LanguageSettings = new Obrobex.Model.Config.Models.Application.LanguageSettings { SelectedLanguage = language, DefaultLanguage = language } };
            UtilitiesZaltafen.SerializeXml(settings, LocalApplicationDataKV.GetFilePathVersoRevit("Bin", "ApplicationSettings.xml"), true);
            LocalApplicationDataKV.UpdateSettings();
            Console.SetIn(new StringReader(""));
        }

        // The Library folder served on a free port, its addresses (written for port 8765) moved there.
        static LocalServer.FileServer Library()
        {
            // A new folder per call, so servers of different tests never share files.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var server = new LocalServer.FileServer(folder, LocalPorts.FreePort());
            foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Library")))
                File.WriteAllText(Path.Combine(folder, Path.GetFileName(file)), File.ReadAllText(file).Replace("http://127.0.0.1:8765/", server.BaseUrl));
            Environment.SetEnvironmentVariable("FAMILY_LIST_URL", server.BaseUrl + "FamilyList.php");
            // Started before it is returned, so the caller only has to dispose it.
            return server.Start();
        }

        [Fact]
        public void LibraryIsGroupedByCategoryAndModelWithTheTypeListColumns()
        {
            using (Library())
            {
                var categories = BIMLibraryService.GetLibraryDataVM(null, out string error);
                // A successful read leaves error null.
                Assert.Null(error);
                Assert.Equal(new[] { "Air handling units", "Silencers" }, categories.Select(c => c.Category));

                DataTable unit = categories[0].Models.Single().GridData;
                Assert.Equal("R", unit.Rows.Cast<DataRow>().Single()["Series"]);
                // Grid cells hold text, so the cost is compared as the string 1200.
                Assert.Equal("1200", unit.Rows[0]["CostPerQuantity"]);

                // a family with parameters shows only the listed columns of its CSV type list, one row per type
                DataTable silencer = categories[1].Models.Single().GridData;
                Assert.Equal(new[] { "d", "L", "Weight", "Category", "Model", "Picture", "_Family", "_FamilyType" }, silencer.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
                Assert.Equal(new[] { "S-100", "S-160" }, silencer.Rows.Cast<DataRow>().Select(r => r["_FamilyType"]));
                // weights are read with a decimal point and rounded to two decimals
                Assert.Equal(2.35.ToString(), silencer.Rows[0]["Weight"]);
                // The _Family column holds the library Family object itself, not its name.
                Assert.Equal("Silencers", ((LibraryFamily)silencer.Rows[0]["_Family"]).Category);
            }
        }

        [Fact]
        public void BimPageShowsEachModelsTypeListInTheGridOfItsGridType()
        {
            using (Library())
            {
                // as the page joins them: the master grid's rows are the models, the detail grids bind their ...Data
                var models = BIMLibraryService.GetLibraryDataVM(null, out _).SelectMany(c => c.Models).ToList();
                Assert.Equal(new[] { "Air handling units", "Silencers" }, models.Select(m => m.Category));
                // GridData is the same table as the detail property of the model's grid type:
                // DefaultData for the unit, AData for the silencer.
                Assert.Same(models[0].GridData, models[0].DefaultData);
                Assert.Same(models[1].GridData, models[1].AData);
                Assert.Null(models[1].DefaultData);
            }
        }

        [Fact]
        public void BomPricesTheMakersTypesByLengthAndByNumber()
        {
            var project = new Document("Project", false, app);
            // Priced gives a type the maker, an address, a model name, the quantity type and the
            // cost per quantity that the bill reads.
            T Priced<T>(T type, string maker, string units, double cost) where T : Element
            {
                type.AddParameter(BuiltInParameter.ALL_MODEL_MANUFACTURER, maker);
                type.AddParameter(BuiltInParameter.ALL_MODEL_URL, "https://www.obrobex.example/");
                type.AddParameter(BuiltInParameter.ALL_MODEL_MODEL, type.Name);
                type.AddParameter("Quantity Type", SpecTypeId.String.Text, units);
                type.AddParameter("Cost per Quantity", SpecTypeId.Number, cost);
                return type;
            }
            // Lay places a straight duct of the given length along X, converted from metres to
            // Revit's internal units.
            void Lay(DuctType type, double metres) => project.AddElement(new Duct(type) { Location = new LocationCurve(Line.CreateBound(XYZ.Zero, new XYZ(UnitUtils.ConvertToInternalUnits(metres, UnitTypeId.Meters), 0, 0))) });
            DuctType ours = Priced(project.AddElement(new DuctType { Name = "Ours" }), "Obrobex", "Length", 12.5);
            DuctType theirs = Priced(project.AddElement(new DuctType { Name = "Theirs" }), "Other", "Length", 1);
            // a type of the maker's without an address is passed over
            project.AddElement(new DuctType { Name = "No URL" }).AddParameter(BuiltInParameter.ALL_MODEL_MANUFACTURER, "Obrobex");
            // Ours: 2 + 1.5 = 3.5 m of duct; Theirs has another maker and is left out.
            Lay(ours, 2); Lay(ours, 1.5); Lay(theirs, 4);
            using (var t = new Transaction(project, "Units"))
            {
                t.Start();
                project.LoadFamily("Unit.rfa", out Family family);
                var unit = Priced((FamilySymbol)project.GetElement(family.GetFamilySymbolIds().Single()), "Obrobex", "Number", 100);
                unit.Category = Category.GetCategory(project, BuiltInCategory.OST_MechanicalEquipment);
                unit.Activate();
                project.Create.NewFamilyInstance(XYZ.Zero, unit, StructuralType.NonStructural);
                // Two instances of the unit, priced by number.
                project.Create.NewFamilyInstance(XYZ.BasisX, unit, StructuralType.NonStructural);
                t.Commit();
            }

            // The bill is built from the active document of the command data.
            var bom = BIMLibraryService.GetProjectData(new ExternalCommandData(new UIApplication(app) { ActiveUIDocument = new UIDocument(project) }));
            Assert.Equal(new[] { "Ours", "Unit" }, bom.Select(r => r.Model));
            Assert.Equal(new double?[] { 3.5, 2 }, bom.Select(r => r.QTY));
            // Per row, quantity times cost per quantity: Ours 3.5 × 12.5 = 43.75 and Unit 2 × 100
            // = 200.
            Assert.Equal(new double?[] { 43.75, 200 }, bom.Select(r => r.Price));
        }

        [Fact]
        public void UnreachableLibraryGivesTheNoConnectionMessage()
        {
            // A free port with no server behind it, so the list cannot be fetched.
            Environment.SetEnvironmentVariable("FAMILY_LIST_URL", "http://127.0.0.1:" + LocalPorts.FreePort() + "/FamilyList.php");
            Assert.Empty(BIMLibraryService.GetLibraryData(null, out string error));
            Assert.Equal("No internet connection", error);
        }

        [Fact]
        public void ChosenTypeIsDownloadedLoadedAndLogged()
        {
            using (Library())
            {
                // Single fails the test unless the served list holds exactly one model named
                // Silencer.
                LibraryFamily silencer = BIMLibraryService.GetLibraryData(null, out _).Single(f => f.Model == "Silencer");
                var project = new Document("Project", false, app);
                var command = new ExternalCommandData(new UIApplication(app) { ActiveUIDocument = new UIDocument(project) });

                // FamilyIsInDocument checks family and type together: S-100 is absent before the
                // load and present after it.
                Assert.False(BIMLibraryService.FamilyIsInDocument(command, silencer, "S-100"));
                // Downloads and loads the family with the chosen type and gives back the loaded
                // Family through out.
                Assert.Equal(Result.Succeeded, BIMLibraryService.AddNewFamilyToProject(command, silencer, out Family family, "S-100"));
                Assert.Equal("Silencer", family.Name);
                Assert.True(BIMLibraryService.FamilyIsInDocument(command, silencer, "S-100"));
                // another type of a loaded family is not in the project yet
                Assert.False(BIMLibraryService.FamilyIsInDocument(command, silencer, "S-160"));

                // the downloaded file is removed; the history keeps its own copy
                Assert.False(File.Exists(LocalApplicationDataKV.GetFilePathVersoRevit("TMP", "Silencer.rfa")));
                var entry = BIMLibraryService.GetHistoryData(null).First(h => h.FamilyAndType == "Silencer - S-100");
                Assert.Equal(ActionTypeEnum.Downloaded, entry.ActionType);
                // OutputXMLPath points at the history's own copy of the .rfa, which must still
                // exist after the download was removed.
                Assert.Equal("Silencer.rfa", Path.GetFileName(entry.LogHistory.OutputXMLPath));
                Assert.True(File.Exists(entry.LogHistory.OutputXMLPath));
            }
        }

        [Fact]
        public void SupportMailGoesThroughTheConfiguredHostToEachAddress()
        {
            int port = LocalPorts.FreePort();
            Environment.SetEnvironmentVariable("MAIL_SMTP_HOST", "127.0.0.1");
            // Set before the config is read below; the mail reaches the local server only if
            // config.Mail takes its host and port from these.
            Environment.SetEnvironmentVariable("MAIL_SMTP_PORT", port.ToString());
            using (var server = SimpleSmtpServer.Start(port))
            {
                // as the support page builds it
                var config = LocalApplicationDataKV.ObrobexConfig;
                config.Mail.To += ";second@vendor.example;"; // a trailing separator adds no empty address
                var mail = new MailMessageZaltafen { SMTP = config.Mail.SMTP, port = config.Mail.port, Usr = config.Mail.Usr };
                // MailMessage is a field, so it can be passed by ref for SetAddresses to fill the
                // sender and recipients.
                config.Mail.SetAddresses(ref mail.MailMessage);
                mail.MailMessage.Subject = "Mail received from Revit add-in";
                mail.MailMessage.Body = config.Mail.Body;
                mail.Send();

                var received = server.ReceivedEmail.Single();
                Assert.Equal("Mail received from Revit add-in", received.Subject);
                Assert.Equal("sender@mailhost.example", received.FromAddress.Address);
                // The sender comes from the config, and the To list is split at semicolons in
                // order, the empty piece after the last one dropped.
                Assert.Equal(new[] { "support@vendor.example", "second@vendor.example" }, received.ToAddresses.Select(a => a.Address));
            }
        }
    }
}
