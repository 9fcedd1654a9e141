// Stand-in of the host's Revit API (RevitAPI.dll): units. ForgeTypeId, UnitTypeId, SpecTypeId, GroupTypeId,
// UnitUtils and the older DisplayUnitType/UnitType/ParameterType names. Internal units are Revit's:
// feet, radians, kelvin, kilograms, seconds, amperes; conversions are real.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public partial class ForgeTypeId : IEquatable<ForgeTypeId>
    {
        public ForgeTypeId() : this("") { }
        public ForgeTypeId(string typeId) { TypeId = typeId ?? ""; }
        public string TypeId { get; set; }
        public bool Empty() => TypeId.Length == 0;
        public void Clear() => TypeId = "";
        public bool Equals(ForgeTypeId other) => !(other is null) && TypeId == other.TypeId;
        public override bool Equals(object obj) => Equals(obj as ForgeTypeId);
        public override int GetHashCode() => TypeId.GetHashCode();
        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) => !(a == b);
        public override string ToString() => TypeId;
    }

    public static partial class UnitTypeId
    {
        static ForgeTypeId U(string n) => new ForgeTypeId("autodesk.unit.unit:" + n + "-1.0.1");
        public static ForgeTypeId General => U("general");
        public static ForgeTypeId Fixed => U("fixed");
        public static ForgeTypeId Feet => U("feet");
        public static ForgeTypeId Inches => U("inches");
        public static ForgeTypeId Meters => U("meters");
        public static ForgeTypeId Centimeters => U("centimeters");
        public static ForgeTypeId Millimeters => U("millimeters");
        public static ForgeTypeId SquareFeet => U("squareFeet");
        public static ForgeTypeId SquareMeters => U("squareMeters");
        public static ForgeTypeId CubicFeet => U("cubicFeet");
        public static ForgeTypeId CubicMeters => U("cubicMeters");
        public static ForgeTypeId Liters => U("liters");
        public static ForgeTypeId Radians => U("radians");
        public static ForgeTypeId Degrees => U("degrees");
        public static ForgeTypeId Pascals => U("pascals");
        public static ForgeTypeId Kilopascals => U("kilopascals");
        public static ForgeTypeId CubicMetersPerSecond => U("cubicMetersPerSecond");
        public static ForgeTypeId CubicMetersPerHour => U("cubicMetersPerHour");
        public static ForgeTypeId LitersPerSecond => U("litersPerSecond");
        public static ForgeTypeId CubicFeetPerMinute => U("cubicFeetPerMinute");
        public static ForgeTypeId Kelvin => U("kelvin");
        public static ForgeTypeId Celsius => U("celsius");
        public static ForgeTypeId Fahrenheit => U("fahrenheit");
        public static ForgeTypeId Percentage => U("percentage");
        public static ForgeTypeId Volts => U("volts");
        public static ForgeTypeId Kilovolts => U("kilovolts");
        public static ForgeTypeId Amperes => U("amperes");
        public static ForgeTypeId Hertz => U("hertz");
        public static ForgeTypeId Watts => U("watts");
        public static ForgeTypeId Kilowatts => U("kilowatts");
        public static ForgeTypeId VoltAmperes => U("voltAmperes");
        public static ForgeTypeId KilovoltAmperes => U("kilovoltAmperes");
        public static ForgeTypeId Kilograms => U("kilograms");
        public static ForgeTypeId Currency => U("currency");
        public static ForgeTypeId MetersPerSecond => U("metersPerSecond");
        public static ForgeTypeId Seconds => U("seconds");
    }

    public static partial class SpecTypeId
    {
        static ForgeTypeId S(string n) => new ForgeTypeId("autodesk.spec.aec:" + n + "-2.0.0");
        public static ForgeTypeId Number => S("number");
        public static ForgeTypeId Length => S("length");
        public static ForgeTypeId Area => S("area");
        public static ForgeTypeId Volume => S("volume");
        public static ForgeTypeId Angle => S("angle");
        public static ForgeTypeId AirFlow => S("hvac:airFlow");
        public static ForgeTypeId HvacPressure => S("hvac:hvacPressure");
        public static ForgeTypeId HvacTemperature => S("hvac:hvacTemperature");
        public static ForgeTypeId HvacVelocity => S("hvac:hvacVelocity");
        public static ForgeTypeId HvacPower => S("hvac:hvacPower");
        public static ForgeTypeId Flow => S("piping:flow");
        public static ForgeTypeId PipingPressure => S("piping:pipingPressure");
        public static ForgeTypeId PipingTemperature => S("piping:pipingTemperature");
        public static ForgeTypeId Current => S("electrical:current");
        public static ForgeTypeId ElectricalPotential => S("electrical:electricalPotential");
        public static ForgeTypeId ElectricalFrequency => S("electrical:electricalFrequency");
        public static ForgeTypeId ElectricalPower => S("electrical:electricalPower");
        public static ForgeTypeId ApparentPower => S("electrical:apparentPower");
        public static ForgeTypeId Mass => S("structural:mass");
        public static ForgeTypeId Currency => S("currency");
        public static ForgeTypeId Percentage => S("percentage");

        public static partial class Int
        {
            public static ForgeTypeId Integer => new ForgeTypeId("autodesk.spec:int64-2.0.0");
        }

        public static partial class String
        {
            public static ForgeTypeId Text => new ForgeTypeId("autodesk.spec:string-2.0.0");
            public static ForgeTypeId Url => new ForgeTypeId("autodesk.spec.string:url-2.0.0");
        }

        public static partial class Boolean
        {
            public static ForgeTypeId YesNo => new ForgeTypeId("autodesk.spec:bool-1.0.0");
        }

        public static partial class Reference
        {
            public static ForgeTypeId Material => new ForgeTypeId("autodesk.spec.aec:material-1.0.0");
        }
    }

    public static partial class GroupTypeId
    {
        static ForgeTypeId G(string n) => new ForgeTypeId("autodesk.parameter.group:" + n + "-1.0.0");
        public static ForgeTypeId Mechanical => G("mechanical");
        public static ForgeTypeId MechanicalAirflow => G("mechanicalAirflow");
        public static ForgeTypeId MechanicalLoads => G("mechanicalLoads");
        public static ForgeTypeId Electrical => G("electrical");
        public static ForgeTypeId ElectricalLoads => G("electricalLoads");
        public static ForgeTypeId Plumbing => G("plumbing");
        public static ForgeTypeId IdentityData => G("identityData");
        public static ForgeTypeId Constraints => G("constraints");
        public static ForgeTypeId Geometry => G("geometry");
        public static ForgeTypeId Data => G("data");
        public static ForgeTypeId General => G("general");
        public static ForgeTypeId Text => G("text");
        public static ForgeTypeId Dimensions => G("geometry");
    }

    /// <summary>Older (pre-2021) names of display units.</summary>
    public enum DisplayUnitType
    {
        DUT_UNDEFINED = -2, DUT_CUSTOM = -1,
        DUT_METERS = 0, DUT_CENTIMETERS = 1, DUT_MILLIMETERS = 2, DUT_DECIMAL_FEET = 3, DUT_DECIMAL_INCHES = 6,
        DUT_SQUARE_FEET = 12, DUT_SQUARE_METERS = 14, DUT_CUBIC_FEET = 17, DUT_CUBIC_METERS = 19, DUT_LITERS = 21,
        DUT_DECIMAL_DEGREES = 26, DUT_GENERAL = 28, DUT_FIXED = 29, DUT_PERCENTAGE = 30, DUT_RADIANS = 31,
        DUT_PASCALS = 36, DUT_KILOPASCALS = 37, DUT_CELSIUS = 46, DUT_FAHRENHEIT = 47, DUT_KELVIN = 48,
        DUT_CUBIC_FEET_PER_MINUTE = 49, DUT_LITERS_PER_SECOND = 50, DUT_CUBIC_METERS_PER_SECOND = 51, DUT_CUBIC_METERS_PER_HOUR = 52,
        DUT_AMPERES = 61, DUT_VOLTS = 64, DUT_KILOVOLTS = 65, DUT_HERTZ = 67, DUT_WATTS = 68, DUT_KILOWATTS = 69,
        DUT_VOLT_AMPERES = 71, DUT_KILOVOLT_AMPERES = 72, DUT_KILOGRAMS_MASS = 100, DUT_CURRENCY = 120, DUT_METERS_PER_SECOND = 121,
    }

    /// <summary>Older (pre-2021) names of measurable specs.</summary>
    public enum UnitType
    {
        UT_Undefined = -2, UT_Custom = -1, UT_Length = 0, UT_Area = 1, UT_Volume = 2, UT_Angle = 3, UT_Number = 4,
        UT_HVAC_Pressure = 9, UT_HVAC_Temperature = 10, UT_HVAC_Airflow = 12, UT_Electrical_Current = 20,
        UT_Electrical_Potential = 21, UT_Electrical_Frequency = 22, UT_Electrical_Power = 24, UT_Electrical_Apparent_Power = 25,
        UT_Piping_Flow = 35, UT_Piping_Pressure = 36, UT_Piping_Temperature = 37, UT_Mass = 60, UT_Currency = 80, UT_HVAC_Velocity = 11,
    }

    /// <summary>Older (pre-2022) names of parameter data types.</summary>
    public enum ParameterType
    {
        Invalid = 0, Text = 1, Integer = 2, Number = 3, Length = 4, Area = 5, Volume = 6, Angle = 7, URL = 8, Material = 9,
        YesNo = 10, Currency = 16, Mass = 17, HVACPressure = 23, HVACTemperature = 24, HVACAirflow = 26, HVACVelocity = 25,
        ElectricalCurrent = 47, ElectricalPotential = 48, ElectricalFrequency = 49, ElectricalPower = 51, ElectricalApparentPower = 52,
        PipingFlow = 58, PipingPressure = 59, PipingTemperature = 60,
    }

    /// <summary>Older (pre-2022) names of parameter groups.</summary>
    public enum BuiltInParameterGroup
    {
        INVALID = -1, PG_CONSTRAINTS = -5000000, PG_GEOMETRY = -5000001, PG_IDENTITY_DATA = -5000002, PG_MECHANICAL = -5000003,
        PG_MECHANICAL_AIRFLOW = -5000004, PG_MECHANICAL_LOADS = -5000005, PG_ELECTRICAL = -5000006, PG_ELECTRICAL_LOADS = -5000007,
        PG_PLUMBING = -5000008, PG_DATA = -5000009, PG_GENERAL = -5000010, PG_TEXT = -5000011,
    }

    public enum UnitSystem { Metric = 0, Imperial = 1 }

    public partial class FormatOptions
    {
        public FormatOptions() { UseDefault = true; }
        public FormatOptions(ForgeTypeId unitTypeId) { SetUnitTypeId(unitTypeId); }
        public FormatOptions(ForgeTypeId unitTypeId, double accuracy) : this(unitTypeId) { Accuracy = accuracy; }
        ForgeTypeId unit;
        public bool UseDefault { get; set; }
        public double Accuracy { get; set; } = 0.01;
        public ForgeTypeId GetUnitTypeId() => unit;
        public void SetUnitTypeId(ForgeTypeId unitTypeId) { unit = unitTypeId; UseDefault = false; }
        public DisplayUnitType DisplayUnits { get => UnitUtils.GetDisplayUnitType(unit); set => SetUnitTypeId(UnitUtils.GetUnitTypeId(value)); }
    }

    /// <summary>The display units of a document, per spec.</summary>
    public partial class Units
    {
        readonly Dictionary<ForgeTypeId, FormatOptions> options = new Dictionary<ForgeTypeId, FormatOptions>();

        public Units(UnitSystem unitSystem)
        {
            bool m = unitSystem == UnitSystem.Metric;
            void Set(ForgeTypeId spec, ForgeTypeId unit, double accuracy) => options[spec] = new FormatOptions(unit, accuracy);
            Set(SpecTypeId.Length, m ? UnitTypeId.Millimeters : UnitTypeId.Feet, 1);
            Set(SpecTypeId.Area, m ? UnitTypeId.SquareMeters : UnitTypeId.SquareFeet, 0.01);
            Set(SpecTypeId.Volume, m ? UnitTypeId.CubicMeters : UnitTypeId.CubicFeet, 0.01);
            Set(SpecTypeId.Angle, UnitTypeId.Degrees, 0.01);
            Set(SpecTypeId.Number, UnitTypeId.General, 0.01);
            Set(SpecTypeId.Percentage, UnitTypeId.Percentage, 0.1);
            Set(SpecTypeId.AirFlow, m ? UnitTypeId.LitersPerSecond : UnitTypeId.CubicFeetPerMinute, 0.1);
            Set(SpecTypeId.HvacPressure, UnitTypeId.Pascals, 0.1);
            Set(SpecTypeId.HvacTemperature, m ? UnitTypeId.Celsius : UnitTypeId.Fahrenheit, 1);
            Set(SpecTypeId.HvacVelocity, UnitTypeId.MetersPerSecond, 0.1);
            Set(SpecTypeId.HvacPower, UnitTypeId.Watts, 1);
            Set(SpecTypeId.Flow, UnitTypeId.LitersPerSecond, 0.1);
            Set(SpecTypeId.PipingPressure, UnitTypeId.Kilopascals, 0.1);
            Set(SpecTypeId.PipingTemperature, m ? UnitTypeId.Celsius : UnitTypeId.Fahrenheit, 1);
            Set(SpecTypeId.Current, UnitTypeId.Amperes, 0.01);
            Set(SpecTypeId.ElectricalPotential, UnitTypeId.Volts, 1);
            Set(SpecTypeId.ElectricalFrequency, UnitTypeId.Hertz, 1);
            Set(SpecTypeId.ElectricalPower, UnitTypeId.Watts, 1);
            Set(SpecTypeId.ApparentPower, UnitTypeId.VoltAmperes, 1);
            Set(SpecTypeId.Mass, UnitTypeId.Kilograms, 0.01);
            Set(SpecTypeId.Currency, UnitTypeId.Currency, 0.01);
        }

        public FormatOptions GetFormatOptions(ForgeTypeId specTypeId)
        {
            if (specTypeId == null || !options.TryGetValue(specTypeId, out FormatOptions o))
                throw new Autodesk.Revit.Exceptions.ArgumentException("specTypeId is not a measurable spec identifier.", "specTypeId");
            return o;
        }
        public FormatOptions GetFormatOptions(UnitType unitType) => GetFormatOptions(UnitUtils.GetSpecTypeId(unitType));
        /// <summary>
        /// This stub stores any spec and options without checking them. Revit throws an
        /// ArgumentException when the spec is not modifiable or the options' unit does not suit the
        /// spec. A spec added here shows up in this instance's GetModifiableSpecs, but
        /// IsMeasurableSpec still ignores it because it builds its own Units.
        /// </summary>
        public void SetFormatOptions(ForgeTypeId specTypeId, FormatOptions options) => this.options[specTypeId] = options;
        public void SetFormatOptions(UnitType unitType, FormatOptions options) => SetFormatOptions(UnitUtils.GetSpecTypeId(unitType), options);
        public IList<ForgeTypeId> GetModifiableSpecs() => new List<ForgeTypeId>(options.Keys);
        public static bool IsModifiableSpec(ForgeTypeId specTypeId) => specTypeId != null && UnitUtils.IsMeasurableSpec(specTypeId);
    }

    public static partial class UnitUtils
    {
        const double Ft = 0.3048;

        // internal value = display value * factor + offset
        static readonly Dictionary<ForgeTypeId, (double factor, double offset, string symbol)> units = new Dictionary<ForgeTypeId, (double, double, string)>
        {
            [UnitTypeId.General] = (1, 0, ""), [UnitTypeId.Fixed] = (1, 0, ""),
            [UnitTypeId.Feet] = (1, 0, "'"), [UnitTypeId.Inches] = (1.0 / 12, 0, "\""),
            [UnitTypeId.Meters] = (1 / Ft, 0, "m"), [UnitTypeId.Centimeters] = (0.01 / Ft, 0, "cm"), [UnitTypeId.Millimeters] = (0.001 / Ft, 0, "mm"),
            [UnitTypeId.SquareFeet] = (1, 0, "ft²"), [UnitTypeId.SquareMeters] = (1 / (Ft * Ft), 0, "m²"),
            [UnitTypeId.CubicFeet] = (1, 0, "ft³"), [UnitTypeId.CubicMeters] = (1 / (Ft * Ft * Ft), 0, "m³"), [UnitTypeId.Liters] = (0.001 / (Ft * Ft * Ft), 0, "L"),
            [UnitTypeId.Radians] = (1, 0, "rad"), [UnitTypeId.Degrees] = (Math.PI / 180, 0, "°"),
            [UnitTypeId.Pascals] = (Ft, 0, "Pa"), [UnitTypeId.Kilopascals] = (1000 * Ft, 0, "kPa"),
            [UnitTypeId.CubicMetersPerSecond] = (1 / (Ft * Ft * Ft), 0, "m³/s"), [UnitTypeId.CubicMetersPerHour] = (1 / (3600 * Ft * Ft * Ft), 0, "m³/h"),
            [UnitTypeId.LitersPerSecond] = (0.001 / (Ft * Ft * Ft), 0, "L/s"), [UnitTypeId.CubicFeetPerMinute] = (1.0 / 60, 0, "CFM"),
            [UnitTypeId.Kelvin] = (1, 0, "K"), [UnitTypeId.Celsius] = (1, 273.15, "°C"), [UnitTypeId.Fahrenheit] = (5.0 / 9, 459.67 * 5 / 9, "°F"),
            [UnitTypeId.Percentage] = (0.01, 0, "%"),
            [UnitTypeId.Volts] = (1 / (Ft * Ft), 0, "V"), [UnitTypeId.Kilovolts] = (1000 / (Ft * Ft), 0, "kV"),
            [UnitTypeId.Amperes] = (1, 0, "A"), [UnitTypeId.Hertz] = (1, 0, "Hz"),
            [UnitTypeId.Watts] = (1 / (Ft * Ft), 0, "W"), [UnitTypeId.Kilowatts] = (1000 / (Ft * Ft), 0, "kW"),
            [UnitTypeId.VoltAmperes] = (1 / (Ft * Ft), 0, "VA"), [UnitTypeId.KilovoltAmperes] = (1000 / (Ft * Ft), 0, "kVA"),
            [UnitTypeId.Kilograms] = (1, 0, "kg"), [UnitTypeId.Currency] = (1, 0, ""),
            [UnitTypeId.MetersPerSecond] = (1 / Ft, 0, "m/s"), [UnitTypeId.Seconds] = (1, 0, "s"),
        };

        static readonly Dictionary<DisplayUnitType, ForgeTypeId> dut = new Dictionary<DisplayUnitType, ForgeTypeId>
        {
            [DisplayUnitType.DUT_METERS] = UnitTypeId.Meters, [DisplayUnitType.DUT_CENTIMETERS] = UnitTypeId.Centimeters,
            [DisplayUnitType.DUT_MILLIMETERS] = UnitTypeId.Millimeters, [DisplayUnitType.DUT_DECIMAL_FEET] = UnitTypeId.Feet,
            [DisplayUnitType.DUT_DECIMAL_INCHES] = UnitTypeId.Inches, [DisplayUnitType.DUT_SQUARE_FEET] = UnitTypeId.SquareFeet,
            [DisplayUnitType.DUT_SQUARE_METERS] = UnitTypeId.SquareMeters, [DisplayUnitType.DUT_CUBIC_FEET] = UnitTypeId.CubicFeet,
            [DisplayUnitType.DUT_CUBIC_METERS] = UnitTypeId.CubicMeters, [DisplayUnitType.DUT_LITERS] = UnitTypeId.Liters,
            [DisplayUnitType.DUT_DECIMAL_DEGREES] = UnitTypeId.Degrees, [DisplayUnitType.DUT_RADIANS] = UnitTypeId.Radians,
            [DisplayUnitType.DUT_GENERAL] = UnitTypeId.General, [DisplayUnitType.DUT_FIXED] = UnitTypeId.Fixed,
            [DisplayUnitType.DUT_PERCENTAGE] = UnitTypeId.Percentage, [DisplayUnitType.DUT_PASCALS] = UnitTypeId.Pascals,
            [DisplayUnitType.DUT_KILOPASCALS] = UnitTypeId.Kilopascals, [DisplayUnitType.DUT_CELSIUS] = UnitTypeId.Celsius,
            [DisplayUnitType.DUT_FAHRENHEIT] = UnitTypeId.Fahrenheit, [DisplayUnitType.DUT_KELVIN] = UnitTypeId.Kelvin,
            [DisplayUnitType.DUT_CUBIC_FEET_PER_MINUTE] = UnitTypeId.CubicFeetPerMinute, [DisplayUnitType.DUT_LITERS_PER_SECOND] = UnitTypeId.LitersPerSecond,
            [DisplayUnitType.DUT_CUBIC_METERS_PER_SECOND] = UnitTypeId.CubicMetersPerSecond, [DisplayUnitType.DUT_CUBIC_METERS_PER_HOUR] = UnitTypeId.CubicMetersPerHour,
            [DisplayUnitType.DUT_AMPERES] = UnitTypeId.Amperes, [DisplayUnitType.DUT_VOLTS] = UnitTypeId.Volts,
            [DisplayUnitType.DUT_KILOVOLTS] = UnitTypeId.Kilovolts, [DisplayUnitType.DUT_HERTZ] = UnitTypeId.Hertz,
            [DisplayUnitType.DUT_WATTS] = UnitTypeId.Watts, [DisplayUnitType.DUT_KILOWATTS] = UnitTypeId.Kilowatts,
            [DisplayUnitType.DUT_VOLT_AMPERES] = UnitTypeId.VoltAmperes, [DisplayUnitType.DUT_KILOVOLT_AMPERES] = UnitTypeId.KilovoltAmperes,
            [DisplayUnitType.DUT_KILOGRAMS_MASS] = UnitTypeId.Kilograms, [DisplayUnitType.DUT_CURRENCY] = UnitTypeId.Currency,
            [DisplayUnitType.DUT_METERS_PER_SECOND] = UnitTypeId.MetersPerSecond,
        };

        static readonly Dictionary<UnitType, ForgeTypeId> ut = new Dictionary<UnitType, ForgeTypeId>
        {
            [UnitType.UT_Length] = SpecTypeId.Length, [UnitType.UT_Area] = SpecTypeId.Area, [UnitType.UT_Volume] = SpecTypeId.Volume,
            [UnitType.UT_Angle] = SpecTypeId.Angle, [UnitType.UT_Number] = SpecTypeId.Number, [UnitType.UT_HVAC_Pressure] = SpecTypeId.HvacPressure,
            [UnitType.UT_HVAC_Temperature] = SpecTypeId.HvacTemperature, [UnitType.UT_HVAC_Airflow] = SpecTypeId.AirFlow,
            [UnitType.UT_HVAC_Velocity] = SpecTypeId.HvacVelocity, [UnitType.UT_Electrical_Current] = SpecTypeId.Current,
            [UnitType.UT_Electrical_Potential] = SpecTypeId.ElectricalPotential, [UnitType.UT_Electrical_Frequency] = SpecTypeId.ElectricalFrequency,
            [UnitType.UT_Electrical_Power] = SpecTypeId.ElectricalPower, [UnitType.UT_Electrical_Apparent_Power] = SpecTypeId.ApparentPower,
            [UnitType.UT_Piping_Flow] = SpecTypeId.Flow, [UnitType.UT_Piping_Pressure] = SpecTypeId.PipingPressure,
            [UnitType.UT_Piping_Temperature] = SpecTypeId.PipingTemperature, [UnitType.UT_Mass] = SpecTypeId.Mass, [UnitType.UT_Currency] = SpecTypeId.Currency,
        };

        static readonly Dictionary<ParameterType, ForgeTypeId> pt = new Dictionary<ParameterType, ForgeTypeId>
        {
            [ParameterType.Text] = SpecTypeId.String.Text, [ParameterType.URL] = SpecTypeId.String.Url, [ParameterType.Integer] = SpecTypeId.Int.Integer,
            [ParameterType.YesNo] = SpecTypeId.Boolean.YesNo, [ParameterType.Number] = SpecTypeId.Number, [ParameterType.Length] = SpecTypeId.Length,
            [ParameterType.Area] = SpecTypeId.Area, [ParameterType.Volume] = SpecTypeId.Volume, [ParameterType.Angle] = SpecTypeId.Angle,
            [ParameterType.Material] = SpecTypeId.Reference.Material, [ParameterType.Currency] = SpecTypeId.Currency, [ParameterType.Mass] = SpecTypeId.Mass,
            [ParameterType.HVACPressure] = SpecTypeId.HvacPressure, [ParameterType.HVACTemperature] = SpecTypeId.HvacTemperature,
            [ParameterType.HVACAirflow] = SpecTypeId.AirFlow, [ParameterType.HVACVelocity] = SpecTypeId.HvacVelocity,
            [ParameterType.ElectricalCurrent] = SpecTypeId.Current, [ParameterType.ElectricalPotential] = SpecTypeId.ElectricalPotential,
            [ParameterType.ElectricalFrequency] = SpecTypeId.ElectricalFrequency, [ParameterType.ElectricalPower] = SpecTypeId.ElectricalPower,
            [ParameterType.ElectricalApparentPower] = SpecTypeId.ApparentPower, [ParameterType.PipingFlow] = SpecTypeId.Flow,
            [ParameterType.PipingPressure] = SpecTypeId.PipingPressure, [ParameterType.PipingTemperature] = SpecTypeId.PipingTemperature,
        };

        static readonly Dictionary<BuiltInParameterGroup, ForgeTypeId> pg = new Dictionary<BuiltInParameterGroup, ForgeTypeId>
        {
            [BuiltInParameterGroup.INVALID] = new ForgeTypeId(), [BuiltInParameterGroup.PG_CONSTRAINTS] = GroupTypeId.Constraints,
            [BuiltInParameterGroup.PG_GEOMETRY] = GroupTypeId.Geometry, [BuiltInParameterGroup.PG_IDENTITY_DATA] = GroupTypeId.IdentityData,
            [BuiltInParameterGroup.PG_MECHANICAL] = GroupTypeId.Mechanical, [BuiltInParameterGroup.PG_MECHANICAL_AIRFLOW] = GroupTypeId.MechanicalAirflow,
            [BuiltInParameterGroup.PG_MECHANICAL_LOADS] = GroupTypeId.MechanicalLoads, [BuiltInParameterGroup.PG_ELECTRICAL] = GroupTypeId.Electrical,
            [BuiltInParameterGroup.PG_ELECTRICAL_LOADS] = GroupTypeId.ElectricalLoads, [BuiltInParameterGroup.PG_PLUMBING] = GroupTypeId.Plumbing,
            [BuiltInParameterGroup.PG_DATA] = GroupTypeId.Data, [BuiltInParameterGroup.PG_GENERAL] = GroupTypeId.General, [BuiltInParameterGroup.PG_TEXT] = GroupTypeId.Text,
        };

        static (double factor, double offset, string symbol) Unit(ForgeTypeId unitTypeId)
        {
            if (unitTypeId == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("unitTypeId");
            if (!units.TryGetValue(unitTypeId, out var u))
                throw new Autodesk.Revit.Exceptions.ArgumentException("unitTypeId is not a unit identifier.", "unitTypeId");
            return u;
        }

        public static double ConvertToInternalUnits(double value, ForgeTypeId unitTypeId) { var u = Unit(unitTypeId); return value * u.factor + u.offset; }
        public static double ConvertFromInternalUnits(double value, ForgeTypeId unitTypeId) { var u = Unit(unitTypeId); return (value - u.offset) / u.factor; }
        public static double Convert(double value, ForgeTypeId currentUnitTypeId, ForgeTypeId desiredUnitTypeId) => ConvertFromInternalUnits(ConvertToInternalUnits(value, currentUnitTypeId), desiredUnitTypeId);
        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit) => ConvertToInternalUnits(value, GetUnitTypeId(displayUnit));
        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit) => ConvertFromInternalUnits(value, GetUnitTypeId(displayUnit));
        public static double Convert(double value, DisplayUnitType currentDisplayUnit, DisplayUnitType desiredDisplayUnit) => Convert(value, GetUnitTypeId(currentDisplayUnit), GetUnitTypeId(desiredDisplayUnit));

        public static bool IsUnit(ForgeTypeId typeId) => typeId != null && units.ContainsKey(typeId);
        /// <summary>
        /// Measurable here means only one of the 21 specs that the Metric Units constructor fills
        /// in, checked against a fresh Units on every call. Revit recognises many more measurable
        /// specs, so a spec outside this list gives false in this stub and makes GetFormatOptions
        /// and Format treat it as non-measurable.
        /// </summary>
        public static bool IsMeasurableSpec(ForgeTypeId specTypeId) => specTypeId != null && new Units(UnitSystem.Metric).GetModifiableSpecs().Contains(specTypeId);
        /// <summary>
        /// This stub returns the display symbol, for example "mm" for Millimeters or "" for
        /// General. Revit returns the unit name used in type catalog headers instead.
        /// </summary>
        public static string GetTypeCatalogStringForUnit(ForgeTypeId unitTypeId) => Unit(unitTypeId).symbol;
        /// <summary>Stand-in plumbing (not Revit API): the symbol shown after a value in this unit.</summary>
        public static string GetSymbol(ForgeTypeId unitTypeId) => Unit(unitTypeId).symbol;

        public static ForgeTypeId GetUnitTypeId(DisplayUnitType displayUnitType)
        {
            if (!dut.TryGetValue(displayUnitType, out ForgeTypeId id))
                throw new Autodesk.Revit.Exceptions.ArgumentException("displayUnitType is not a valid display unit.", "displayUnitType");
            return id;
        }
        public static DisplayUnitType GetDisplayUnitType(ForgeTypeId unitTypeId)
        {
            foreach (var kv in dut) if (kv.Value == unitTypeId) return kv.Key;
            return DisplayUnitType.DUT_UNDEFINED;
        }
        public static ForgeTypeId GetSpecTypeId(UnitType unitType)
        {
            if (!ut.TryGetValue(unitType, out ForgeTypeId id))
                throw new Autodesk.Revit.Exceptions.ArgumentException("unitType is not a valid unit type.", "unitType");
            return id;
        }
        public static UnitType GetUnitType(ForgeTypeId specTypeId)
        {
            foreach (var kv in ut) if (kv.Value == specTypeId) return kv.Key;
            return UnitType.UT_Undefined;
        }
        public static ForgeTypeId GetSpecTypeId(ParameterType parameterType) => pt.TryGetValue(parameterType, out ForgeTypeId id) ? id : new ForgeTypeId();
        public static ParameterType GetParameterType(ForgeTypeId specTypeId)
        {
            foreach (var kv in pt) if (kv.Value == specTypeId) return kv.Key;
            return ParameterType.Invalid;
        }
        public static ForgeTypeId GetGroupTypeId(BuiltInParameterGroup group) => pg.TryGetValue(group, out ForgeTypeId id) ? id : new ForgeTypeId();
        public static BuiltInParameterGroup GetBuiltInParameterGroup(ForgeTypeId groupTypeId)
        {
            foreach (var kv in pg) if (kv.Value == groupTypeId) return kv.Key;
            return BuiltInParameterGroup.INVALID;
        }
        public static IList<ForgeTypeId> GetAllUnits() => new List<ForgeTypeId>(units.Keys);

        /// <summary>Formats an internal value in the document's display unit for the spec, rounded to its accuracy.</summary>
        internal static string Format(Units docUnits, ForgeTypeId spec, double internalValue, bool withSymbol)
        {
            if (spec == null || !IsMeasurableSpec(spec)) return internalValue.ToString(CultureInfo.CurrentCulture);
            FormatOptions fo = docUnits.GetFormatOptions(spec);
            double v = ConvertFromInternalUnits(internalValue, fo.GetUnitTypeId());
            if (fo.Accuracy > 0) v = Math.Round(v / fo.Accuracy) * fo.Accuracy;
            int decimals = fo.Accuracy > 0 && fo.Accuracy < 1 ? (int)Math.Round(-Math.Log10(fo.Accuracy)) : 0;
            string s = v.ToString("F" + decimals, CultureInfo.CurrentCulture);
            string sym = Unit(fo.GetUnitTypeId()).symbol;
            return withSymbol && sym.Length > 0 ? s + " " + sym : s;
        }
    }

    public static partial class LabelUtils
    {
        /// <summary>
        /// This stub returns the raw name from the identifier rather than Revit's localized,
        /// user-facing label. For example, "autodesk.unit.unit:millimeters-1.0.1" splits on ':' to
        /// "millimeters-1.0.1" and then on '-' to "millimeters", where Revit shows "Millimeters".
        /// </summary>
        public static string GetLabelForUnit(ForgeTypeId unitTypeId) => unitTypeId.TypeId.Split(':')[1].Split('-')[0];
        /// <summary>
        /// This stub takes the part after the last ':' and cuts it at the first '-', so
        /// "autodesk.spec.aec:hvac:airFlow-2.0.0" gives "airFlow". Revit gives a localized label
        /// such as "Air Flow".
        /// </summary>
        public static string GetLabelForSpec(ForgeTypeId specTypeId) => specTypeId.TypeId.Split(':')[specTypeId.TypeId.Split(':').Length - 1].Split('-')[0];
        /// <summary>
        /// This stub gives the enum member's name. Revit gives the parameter's localized display
        /// name.
        /// </summary>
        public static string GetLabelFor(BuiltInParameter parameter) => parameter.ToString();
    }
}
