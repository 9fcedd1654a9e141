/*
 * Exercises the wizard's data object and helpers without any window: choosing mechanical systems
 * per pressure slot, the weather page's load and unload round trip, stepping a number in a text
 * box, and rounding parameters up before a run. The tests that change the thread's culture restore
 * the original in a finally block, so later tests run under the culture they started with.
 */
using System.Globalization;
using System.Threading;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using Obrobex.Model.Input.v1._01;
using Obrobex.RevitAddin.PCW;
using Obrobex.RevitAddin.PCW.UI;
using Xunit;

namespace Pcw.Tests
{
    // The wizard's pages are WPF and do not load under Mono; these take the calls they make on its data,
    // and run the weather page's code against WeatherPageMarkup.cs.
    public class WizardDataTests
    {
        [Fact]
        public void PickingAPressureSlotAgainReplacesItsSystem()
        {
            var data = new PCWViewModel();
            Assert.Null(data.GetMechanicalSystem("PickSupplyAirPressure"));

            object first = new object(), second = new object(), extract = new object();
            data.AddMechanicalSystem("PickSupplyAirPressure", first, "SA 01");
            data.AddMechanicalSystem("PickExtractAirPressure", extract, "RA 01");
            // The supply slot is picked again after the extract slot. The count of two below shows
            // that the new pick replaced the old entry instead of adding one.
            data.AddMechanicalSystem("PickSupplyAirPressure", second, "SA 02");

            // the HVAC systems page shows one name per slot: the last pick
            Assert.Equal(2, data.MechanicalSystems.Count);
            Assert.Same(second, data.GetMechanicalSystem("PickSupplyAirPressure").RevitObject);
            Assert.Equal("SA 02", data.GetMechanicalSystem("PickSupplyAirPressure").RevitObjectName);
            // A slot that was never picked reads as null.
            Assert.Null(data.GetMechanicalSystem("PickOutdoorAirPressure"));
        }

        [Fact]
        public void TheWeatherPageWritesBackWhatItShowsInTheUsersCulture()
        {
            var data = new PCWViewModel { VersoInput = new VersoInputFromRevit { Version = "1.01" } };
            // Humidity is set here to 90 and set again to 87.5 under de-DE. The single-entry
            // assertion at the end shows that a second set overwrites the first.
            data.VersoInput.SetParameterValue("OutdoorAirHumidityWinter", 90, UnitTypeId.Percentage);
            data.VersoInput.SetParameterValue("OutdoorAirTemperatureWinter", -21, UnitTypeId.Celsius);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // de-DE uses a comma as its decimal separator, so the page shows 87.5 as "87,5".
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                data.VersoInput.SetParameterValue("OutdoorAirHumidityWinter", 87.5, UnitTypeId.Percentage);
                var page = new PCWWeatherInfo { Host = new MainWindow { VersoData = data } };
                page.Load();
                Assert.Equal("87,5", page.PCWOutsideHumWin_Text.Text);
                // The boxes get an empty string, a word and a decimal written with a point. The
                // assertions below expect the empty box to keep -21 and the point-separated "21.5"
                // to be stored as 21.5 under de-DE.
                page.PCWOutsideAirTempWin_Text.Text = "";
                page.PCWOutsideAirTemSum_Text.Text = "warm";
                page.PCWInsideAirTempWin_Text.Text = "21.5";
                page.Unload();
            }
            finally
            {
                // Restoring the culture in finally keeps a failed assertion from leaving de-DE on
                // the thread.
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // one entry, its value overwritten by the page
            ObjectParameter humidity = Assert.Single(data.VersoInput.MainParameters, p => p.Name == "OutdoorAirHumidityWinter");
            Assert.Equal(87.5, humidity.Value);
            Assert.Equal(UnitTypeId.Percentage, humidity.Unit);
            // a box without a number keeps its value, and the boxes after it are saved
            Assert.Equal(-21, data.VersoInput.GetParameterValue("OutdoorAirTemperatureWinter"));
            Assert.Equal(21.5, data.VersoInput.GetParameterValue("IndoorAirTemperatureWinter"));
        }

        /// <summary>
        /// Stepping 21.4 by one gives "22" in every case, whether the text uses a point under ru-RU
        /// or a comma under en-US. An empty box stays empty.
        /// </summary>
        [Theory]
        [InlineData("ru-RU", "21.4", "22")]
        [InlineData("en-US", "21,4", "22")]
        [InlineData("en-US", "", "")]
        public void PlusStepsADecimalWithEitherSeparatorAndLeavesAnEmptyBox(string userCulture, string text, string expected)
        {
            var box = new TextBox { Text = text };
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo(userCulture);
                // The box goes by ref, so the assertion reads whatever the variable holds after
                // the call.
                UtilitiesZaltafenWPF.Increase(ref box, 1);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            Assert.Equal(expected, box.Text);
        }

        [Fact]
        public void RoundingBeforeTheRunTakesTheCeilingAndKeepsTheUnit()
        {
            // RoundValue takes the ceiling: -21.4 becomes -21.0, toward positive infinity and not
            // away from zero, and 3200.1 becomes 3201.0.
            var input = new VersoInputFromRevit();
            input.SetParameterValue("OutdoorAirTemperatureWinter", -21.4, UnitTypeId.Celsius);
            input.SetParameterValue("SupplyAirFlow", 3200.1, UnitTypeId.CubicMetersPerHour);

            input.RoundValue("OutdoorAirTemperatureWinter");
            input.RoundValue("SupplyAirFlow");

            Assert.Equal(-21.0, input.GetParameterValue("OutdoorAirTemperatureWinter"));
            Assert.Equal(3201.0, input.GetParameterValue("SupplyAirFlow"));
            Assert.Equal(UnitTypeId.CubicMetersPerHour, input.GetParameter("SupplyAirFlow").Unit);
            // Rounding changes values in place and adds no entries, so the two parameters set
            // above are all there is.
            Assert.Equal(2, input.MainParameters.Count);
        }
    }
}
