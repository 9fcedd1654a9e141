using System;
using System.Globalization;
using System.Threading;
using Autodesk.Revit.DB;
using Obrobex.Model.Input.v1._01;
using Obrobex.RevitAddin.PCW;
using Xunit;

namespace Pcw.Tests
{
    // 003's pages are WPF and do not load under Mono; these take the calls they make on the wizard's data.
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
            data.AddMechanicalSystem("PickSupplyAirPressure", second, "SA 02");

            // the HVAC systems page shows one name per slot: the last pick
            Assert.Equal(2, data.MechanicalSystems.Count);
            Assert.Same(second, data.GetMechanicalSystem("PickSupplyAirPressure").RevitObject);
            Assert.Equal("SA 02", data.GetMechanicalSystem("PickSupplyAirPressure").RevitObjectName);
            Assert.Null(data.GetMechanicalSystem("PickOutdoorAirPressure"));
        }

        [Fact]
        public void TheWeatherPageWritesBackWhatItShowsInTheUsersCulture()
        {
            var data = new PCWViewModel { VersoInput = new VersoInputFromRevit { Version = "1.01" } };
            data.VersoInput.SetParameterValue("OutdoorAirHumidityWinter", 90, UnitTypeId.Percentage);
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                data.VersoInput.SetParameterValue("OutdoorAirHumidityWinter", 87.5, UnitTypeId.Percentage);
                // Page_Loaded fills the box with this text; Page_Unloaded parses the box with Convert.ToDouble
                string box = data.VersoInput.GetParameterValueString("OutdoorAirHumidityWinter");
                Assert.Equal("87,5", box);
                data.VersoInput.SetParameterValue("OutdoorAirHumidityWinter", Convert.ToDouble(box), UnitTypeId.Percentage);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            // one entry, its value overwritten by the page
            ObjectParameter humidity = Assert.Single(data.VersoInput.MainParameters);
            Assert.Equal(87.5, humidity.Value);
            Assert.Equal(UnitTypeId.Percentage, humidity.Unit);
        }

        [Fact]
        public void RoundingBeforeTheRunTakesTheCeilingAndKeepsTheUnit()
        {
            var input = new VersoInputFromRevit();
            input.SetParameterValue("OutdoorAirTemperatureWinter", -21.4, UnitTypeId.Celsius);
            input.SetParameterValue("SupplyAirFlow", 3200.1, UnitTypeId.CubicMetersPerHour);

            input.RoundValue("OutdoorAirTemperatureWinter");
            input.RoundValue("SupplyAirFlow");

            Assert.Equal(-21.0, input.GetParameterValue("OutdoorAirTemperatureWinter"));
            Assert.Equal(3201.0, input.GetParameterValue("SupplyAirFlow"));
            Assert.Equal(UnitTypeId.CubicMetersPerHour, input.GetParameter("SupplyAirFlow").Unit);
            Assert.Equal(2, input.MainParameters.Count);
        }
    }
}
