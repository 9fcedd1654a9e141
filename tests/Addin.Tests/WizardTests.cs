/*
 * Drives the air handling unit wizard on a Revit Document made in the test. Update builds a
 * project with one placed unit, queues the user's steps for the MainWindow of WizardWindow.cs,
 * whose ShowDialog runs the next step, and calls ParameterCollectionWizzard.RunUpdate. The other
 * tests take RunVerso's parts one at a time: AHU.exe run on the serialized input, FamilyXmlR
 * building a type from its output, the unit's placement, and the shared parameter file. InstallAhu
 * gives each run fresh user data with AHU.exe and three assemblies copied into its Verso folder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Obrobex.Model;
using Obrobex.Model.Config;
using Obrobex.Model.Input.v1._01;
using Obrobex.RevitAddin.PCW;
using Obrobex.RevitAddin.PCW.UI;
using Xunit;
using Zaltafen.Common;
using Zaltafen.Obrobex.Verso;
using Zaltafen.Revit.DB;

namespace Addin.Tests
{
    // The wizard (ParameterCollectionWizzard) holds its WPF window in a field, so under Mono the add-in's class does
    // not load: these tests run its source against WizardWindow.cs, or take its steps through the code they call.
    [Collection("user data")]
    public class WizardTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts with an empty document
        /// of its own.
        /// </summary>
        private readonly Document document = new Document("Project1", false, new Autodesk.Revit.ApplicationServices.Application());
        private readonly ExternalCommandData commandData;

        public WizardTests()
        {
            commandData = new ExternalCommandData(new UIApplication(document.Application) { ActiveUIDocument = new UIDocument(document) });
            Console.SetOut(new StringWriter());
            // Output is discarded, and the empty input answers any console prompt with nothing
            // unless a test sets another reader first.
            Console.SetIn(new StringReader(""));
        }

        private static string InstallAhu()
        {
            string verso = UserData.Install();
            foreach (string file in new[] { "AHU.exe", "Obrobex.Model.dll", "Zaltafen.Common.dll", "RevitAPI.dll" })
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, file), Path.Combine(verso, file), true);
            return verso;
        }

        // VersoUpdate on a placed unit; each step is what the user does in the next window shown.
        private Result Update(out FamilyInstance unit, params Action<MainWindow>[] steps)
        {
            // Installed before any step can select RunVerso, which runs AHU.exe from this folder.
            Environment.CurrentDirectory = InstallAhu();
            using (var transaction = new Transaction(document, "Unit"))
            {
                transaction.Start();
                // 0.5 rad on both, about 28.6°, gives the window a site location that is not zero.
                document.SiteLocation.Latitude = document.SiteLocation.Longitude = 0.5;
                document.ProjectInformation.AddParameter("Verso Launch", SpecTypeId.String.Text, "2026-12-25 10:00:00");
                document.LoadFamily("Unit.rfa", out Family family);
                var symbol = (FamilySymbol)document.GetElement(family.GetFamilySymbolIds().Single());
                symbol.Activate();
                unit = document.Create.NewFamilyInstance(XYZ.BasisX, symbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
                unit.Category = Category.GetCategory(document, BuiltInCategory.OST_MechanicalEquipment);
                // System 1 to 4 start at 0; placement later stores the picked systems' element ids
                // in them, as the last AHU test checks on System 2 and 3.
                for (int i = 1; i <= 4; i++) unit.AddParameter("System " + i, SpecTypeId.Int.Integer, 0);
                transaction.Commit();
            }
            // ShowDialog dequeues one step per window shown, so a run that shows more windows than
            // there are steps throws from the empty queue and fails the test.
            MainWindow.Steps = new Queue<Action<MainWindow>>(steps);
            Console.SetIn(new StringReader("1\n")); // the unit is picked; a later pick is cancelled
            return new ParameterCollectionWizzard(commandData).RunUpdate();
        }

        [Fact]
        public void TheWindowRebuiltAfterAPickKeepsItsValuesAndTheUnitIsReplaced()
        {
            // The values the window is given from outside, compared between the first window and
            // the one rebuilt after the pick.
            object[] Values(MainWindow w) => new object[] { w.Latitude, w.Longitude, w.ExecutingAssemblyPath, w.kvHubProjectLocation, w.VersoLaunch, w.UpdateElement };
            object[] first = null;
            // The first step picks, which closes and rebuilds the window; the second sees the same
            // values and runs Verso.
            Assert.Equal(Result.Succeeded, Update(out FamilyInstance old,
                w => { first = Values(w); w.MSselect = "PickSupplyAirPressure"; },
                w => { Assert.Equal(first, Values(w)); w.MSselect = "RunVerso"; }));

            // Single proves the run left exactly one instance, the new one; its type is named
            // after the flows of the AHU output.
            FamilyInstance unit = new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
            Assert.Equal("Supply 1500 Extract 1500", unit.Symbol.Name);
            Assert.False(document.Contains(old));
        }

        [Fact]
        public void AFamilyThatDoesNotLoadFailsTheUpdateAndLeavesTheUnit()
        {
            // no family loads into a project that is in a transaction
            Assert.Equal(Result.Failed, Update(out FamilyInstance old, w => { new Transaction(document, "Busy").Start(); w.MSselect = "RunVerso"; }));
            // The failed load must leave the old unit in the document.
            Assert.True(document.Contains(old));
        }

        [Theory]
        [InlineData("PickSupplyAirPressure")]
        [InlineData("RunSaveLocation")]
        public void ARebuiltWindowClosedWithoutACommandEndsTheWizard(string command)
        {
            // The second step sets no command, as when the rebuilt window is just closed, and the
            // run still succeeds.
            Assert.Equal(Result.Succeeded, Update(out _, w => w.MSselect = command, w => { }));
        }

        [Fact]
        public void TheAhuOutputBecomesAMechanicalEquipmentTypeHoldingThePickedSystems()
        {
            string verso = InstallAhu();
            MechanicalSystem supply = document.AddElement(new MechanicalSystem(DuctSystemType.SupplyAir) { Name = "SA 01" });
            MechanicalSystem extract = document.AddElement(new MechanicalSystem(DuctSystemType.ReturnAir) { Name = "RA 01" });
            var data = new PCWViewModel { VersoInput = new VersoInputFromRevit { Version = "1.01" } };
            // The pick command name tells which side a system belongs to; the placed unit later
            // holds supply in System 2 and extract in System 3.
            data.AddMechanicalSystem("PickSupplyAirPressure", supply, supply.Name);
            data.AddMechanicalSystem("PickExtractAirPressure", extract, extract.Name);
            // 3200 and 2900 m³/h come back in the type name, and 250 Pa as the type's Supply Air
            // Pressure.
            data.VersoInput.SetParameterValue("SupplyAirFlow", 3200, UnitTypeId.CubicMetersPerHour);
            data.VersoInput.SetParameterValue("ExtractAirFlow", 2900, UnitTypeId.CubicMetersPerHour);
            data.VersoInput.SetParameterValue("SupplyAirPressure", 250, UnitTypeId.Pascals);

            // RunVerso: the input written where AHU.exe reads it, the program run in its folder (under Mono it is
            // found in the current directory only), its output read back.
            UtilitiesZaltafen.SerializeXml(data.VersoInput, LocalApplicationDataKV.GetFilePathVersoRevit("Verso.xml", true), false);
            Environment.CurrentDirectory = verso;
            // The relative argument resolves against the working directory, so it must name the
            // Verso.xml serialized above into the Verso folder's Revit folder.
            Process ahu = Process.Start(new ProcessStartInfo { FileName = "AHU.exe", WorkingDirectory = verso, Arguments = @"-Verso .\Revit\Verso.xml" });
            ahu.WaitForExit();
            string output = File.ReadAllText(Path.Combine(verso, @"Revit\Output\Output.xml"));

            FamilySymbol symbol = null;
            // Gets the output's XML text rather than its path, and hands the built type back
            // through ref symbol.
            Assert.Equal(Result.Succeeded, FamilyXmlR.Create(commandData, output, true, ref symbol, data, false));

            Assert.StartsWith("Verso AHU ", symbol.FamilyName);
            Assert.Equal("Supply 3200 Extract 2900", symbol.Name);
            Assert.Equal(BuiltInCategory.OST_MechanicalEquipment, symbol.Category.BuiltInCategory);
            // The parameter holds Revit's internal units, so it is converted back to Pascals and
            // compared to three decimals.
            Assert.Equal(250, UnitUtils.ConvertFromInternalUnits(symbol.LookupParameter("Supply Air Pressure").AsDouble(), UnitTypeId.Pascals), 3);
            // FamilyInstancePlacement: the user places one unit, then ends the placement
            Console.SetIn(new StringReader("1\n"));
            FamilyInstanceZaltafen.PromptForFamilyInstancePlacementZaltafen(commandData, symbol);
            FamilyInstance unit = new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single();
            Assert.Equal(supply.Id.IntegerValue, unit.LookupParameter("System 2").AsInteger());
            Assert.Equal(extract.Id.IntegerValue, unit.LookupParameter("System 3").AsInteger());
        }

        [Fact]
        public void TheRunIsRecordedInSharedParametersOfTheProjectInformation()
        {
            // the file the add-in ships, taken from the add-in's folder as the wizard takes it
            string file = Path.Combine(Zaltafen.Obrobex.Verso.StartUp.ExecutingAssemblyFolder, @"Data\ObrobexVerso_SharedParam.txt");
            // The shipped text is kept so it can be written back, since creating a missing
            // parameter adds its definition to this file.
            string shipped = File.ReadAllText(file);
            Parameter launch, again;
            using (var shared = new ParameterSharedZaltafen(commandData, file))
            using (var transaction = new Transaction(document, "Verso Launch"))
            {
                transaction.Start();
                launch = shared.GetOrCreateElemSharedParam(document.ProjectInformation, "Verso Launch", "Project Information", SpecTypeId.String.Text, true, true);
                ParameterZaltafen.Set(launch, "2026-12-25 10:00:00");
                // Asked again for the same name within the transaction, the helper must return the
                // same Parameter object.
                again = shared.GetOrCreateElemSharedParam(document.ProjectInformation, "Verso Launch", "Project Information", SpecTypeId.String.Text, true, true);
                shared.GetOrCreateElemSharedParam(document.ProjectInformation, "Verso Note", "Project Information", SpecTypeId.String.Text, true, true);
                transaction.Commit();
            }

            string written = File.ReadAllText(file);
            // Restored before any assertion runs, so a failing check cannot leave the added
            // definition in the add-in's file.
            File.WriteAllText(file, shipped);

            // the shipped definition is used (its GUID), not a new one; a missing one is added to the file
            Assert.Same(launch, again);
            Assert.Equal("2026-12-25 10:00:00", document.ProjectInformation.LookupParameter("Verso Launch").AsString());
            Assert.Contains(launch.GUID.ToString(), shipped);
            Assert.Contains("\tVerso Note\tTEXT", written);
            // The helper must leave no shared parameters file set on the application.
            Assert.Equal("", document.Application.SharedParametersFilename);
        }
    }
}
