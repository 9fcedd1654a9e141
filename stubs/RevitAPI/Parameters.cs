// Stand-in of the host's Revit API (RevitAPI.dll): parameters. A Parameter belongs to an element and holds one
// typed value (double in internal units, integer, string or ElementId); BuiltInParameter, definitions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    public enum StorageType { None = 0, Integer = 1, Double = 2, String = 3, ElementId = 4 }

    /// <summary>
    /// This enum names only a small subset of Revit's built-in parameters, and the numbers it
    /// assigns are not the ones Revit uses, so an integer taken from a real Revit model will not
    /// map to the same member here.
    /// </summary>
    public enum BuiltInParameter
    {
        INVALID = -1,
        ALL_MODEL_DESCRIPTION = -1002001, ALL_MODEL_MANUFACTURER = -1002002, ALL_MODEL_MODEL = -1002003, ALL_MODEL_URL = -1002004,
        ALL_MODEL_TYPE_COMMENTS = -1002005, ALL_MODEL_INSTANCE_COMMENTS = -1002006, ALL_MODEL_MARK = -1002007, ALL_MODEL_TYPE_MARK = -1002008,
        ALL_MODEL_COST = -1002009, ALL_MODEL_IMAGE = -1002010, ALL_MODEL_TYPE_NAME = -1002011, ALL_MODEL_FAMILY_NAME = -1002012,
        SYMBOL_NAME_PARAM = -1002013, SYMBOL_FAMILY_NAME_PARAM = -1002014, SYMBOL_FAMILY_AND_TYPE_NAMES_PARAM = -1002015,
        ELEM_FAMILY_PARAM = -1002016, ELEM_TYPE_PARAM = -1002017, ELEM_FAMILY_AND_TYPE_PARAM = -1002018, ELEM_CATEGORY_PARAM = -1002019,
        EXTRUSION_START_PARAM = -1003001, EXTRUSION_END_PARAM = -1003002, REVOLUTION_START_ANGLE = -1003003, REVOLUTION_END_ANGLE = -1003004,
        ELEMENT_IS_CUTTING = -1003005, HOST_ID_PARAM = -1003006, INSTANCE_ELEVATION_PARAM = -1003007, CURVE_ELEM_LENGTH = -1003008,
        CONNECTOR_WIDTH = -1004001, CONNECTOR_HEIGHT = -1004002, CONNECTOR_RADIUS = -1004003, CONNECTOR_DIAMETER = -1004004,
        CONNECTOR_UTILITY_PARAM = -1004005, RBS_CONNECTOR_DESCRIPTION = -1004006,
        RBS_DUCT_FLOW_PARAM = -1005001, RBS_DUCT_FLOW_DIRECTION_PARAM = -1005002, RBS_DUCT_SYSTEM_TYPE_PARAM = -1005003,
        RBS_DUCT_STATIC_PRESSURE = -1005004, RBS_DUCT_PRESSURE_DROP = -1005005, RBS_VELOCITY = -1005006,
        RBS_CURVE_WIDTH_PARAM = -1005007, RBS_CURVE_HEIGHT_PARAM = -1005008, RBS_CURVE_DIAMETER_PARAM = -1005009,
        RBS_SYSTEM_NAME_PARAM = -1005010, RBS_SYSTEM_CLASSIFICATION_PARAM = -1005011, RBS_SYSTEM_ABBREVIATION_PARAM = -1005012,
        RBS_PIPE_FLOW_PARAM = -1006001, RBS_PIPE_FLOW_DIRECTION_PARAM = -1006002, RBS_PIPING_SYSTEM_TYPE_PARAM = -1006003,
        RBS_ELEC_NUMBER_OF_POLES = -1007001, RBS_ELEC_VOLTAGE = -1007002, RBS_ELEC_APPARENT_LOAD = -1007003, RBS_ELEC_POWER_FACTOR_STATE = -1007004,
        RBS_ELEC_CIRCUIT_TYPE = -1007005,
        PROJECT_NAME = -1008001, PROJECT_ADDRESS = -1008002, PROJECT_NUMBER = -1008003, PROJECT_CLIENT_NAME = -1008004,
        PROJECT_STATUS = -1008005, PROJECT_ISSUE_DATE = -1008006, PROJECT_AUTHOR = -1008007, PROJECT_BUILDING_NAME = -1008008,
        PROJECT_ORGANIZATION_NAME = -1008009, PROJECT_ORGANIZATION_DESCRIPTION = -1008010,
    }

    /// <summary>Name, data type, group and read-only flag of each built-in parameter this stand-in knows.</summary>
    internal static class BuiltInParameters
    {
        internal static (string name, ForgeTypeId spec, ForgeTypeId group, bool readOnly) Info(BuiltInParameter p)
        {
            ForgeTypeId T = SpecTypeId.String.Text, I = SpecTypeId.Int.Integer, L = SpecTypeId.Length, E = new ForgeTypeId("autodesk.spec:reference-1.0.0");
            ForgeTypeId id = GroupTypeId.IdentityData, m = GroupTypeId.Mechanical, el = GroupTypeId.Electrical, dim = GroupTypeId.Geometry, c = GroupTypeId.Constraints;
            switch (p)
            {
                case BuiltInParameter.ALL_MODEL_DESCRIPTION: return ("Description", T, id, false);
                case BuiltInParameter.ALL_MODEL_MANUFACTURER: return ("Manufacturer", T, id, false);
                case BuiltInParameter.ALL_MODEL_MODEL: return ("Model", T, id, false);
                case BuiltInParameter.ALL_MODEL_URL: return ("URL", SpecTypeId.String.Url, id, false);
                case BuiltInParameter.ALL_MODEL_TYPE_COMMENTS: return ("Type Comments", T, id, false);
                case BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS: return ("Comments", T, id, false);
                case BuiltInParameter.ALL_MODEL_MARK: return ("Mark", T, id, false);
                case BuiltInParameter.ALL_MODEL_TYPE_MARK: return ("Type Mark", T, id, false);
                case BuiltInParameter.ALL_MODEL_COST: return ("Cost", SpecTypeId.Currency, id, false);
                case BuiltInParameter.ALL_MODEL_IMAGE: return ("Image", E, id, false);
                case BuiltInParameter.ALL_MODEL_TYPE_NAME: return ("Type Name", T, id, true);
                case BuiltInParameter.ALL_MODEL_FAMILY_NAME: return ("Family Name", T, id, true);
                case BuiltInParameter.SYMBOL_NAME_PARAM: return ("Type Name", T, id, true);
                case BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM: return ("Family Name", T, id, true);
                case BuiltInParameter.SYMBOL_FAMILY_AND_TYPE_NAMES_PARAM: return ("Family and Type", T, id, true);
                case BuiltInParameter.ELEM_FAMILY_PARAM: return ("Family", E, id, true);
                case BuiltInParameter.ELEM_TYPE_PARAM: return ("Type", E, id, false);
                case BuiltInParameter.ELEM_FAMILY_AND_TYPE_PARAM: return ("Family and Type", E, id, false);
                case BuiltInParameter.ELEM_CATEGORY_PARAM: return ("Category", E, id, true);
                case BuiltInParameter.EXTRUSION_START_PARAM: return ("Extrusion Start", L, c, false);
                case BuiltInParameter.EXTRUSION_END_PARAM: return ("Extrusion End", L, c, false);
                case BuiltInParameter.REVOLUTION_START_ANGLE: return ("Start Angle", SpecTypeId.Angle, c, false);
                case BuiltInParameter.REVOLUTION_END_ANGLE: return ("End Angle", SpecTypeId.Angle, c, false);
                case BuiltInParameter.ELEMENT_IS_CUTTING: return ("Solid/Void", I, id, false);
                case BuiltInParameter.HOST_ID_PARAM: return ("Host Id", T, id, true);
                case BuiltInParameter.INSTANCE_ELEVATION_PARAM: return ("Elevation", L, c, false);
                case BuiltInParameter.CURVE_ELEM_LENGTH: return ("Length", L, dim, true);
                case BuiltInParameter.CONNECTOR_WIDTH: return ("Width", L, dim, false);
                case BuiltInParameter.CONNECTOR_HEIGHT: return ("Height", L, dim, false);
                case BuiltInParameter.CONNECTOR_RADIUS: return ("Radius", L, dim, false);
                case BuiltInParameter.CONNECTOR_DIAMETER: return ("Diameter", L, dim, false);
                case BuiltInParameter.CONNECTOR_UTILITY_PARAM: return ("Utility", SpecTypeId.Boolean.YesNo, id, false);
                case BuiltInParameter.RBS_CONNECTOR_DESCRIPTION: return ("Connector Description", T, id, false);
                case BuiltInParameter.RBS_DUCT_FLOW_PARAM: return ("Flow", SpecTypeId.AirFlow, m, false);
                case BuiltInParameter.RBS_DUCT_FLOW_DIRECTION_PARAM: return ("Flow Direction", I, m, false);
                case BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM: return ("System Type", E, m, false);
                case BuiltInParameter.RBS_DUCT_STATIC_PRESSURE: return ("Static Pressure", SpecTypeId.HvacPressure, m, true);
                case BuiltInParameter.RBS_DUCT_PRESSURE_DROP: return ("Pressure Drop", SpecTypeId.HvacPressure, m, true);
                case BuiltInParameter.RBS_VELOCITY: return ("Velocity", SpecTypeId.HvacVelocity, m, true);
                case BuiltInParameter.RBS_CURVE_WIDTH_PARAM: return ("Width", L, dim, false);
                case BuiltInParameter.RBS_CURVE_HEIGHT_PARAM: return ("Height", L, dim, false);
                case BuiltInParameter.RBS_CURVE_DIAMETER_PARAM: return ("Diameter", L, dim, false);
                case BuiltInParameter.RBS_SYSTEM_NAME_PARAM: return ("System Name", T, id, false);
                case BuiltInParameter.RBS_SYSTEM_CLASSIFICATION_PARAM: return ("System Classification", T, m, true);
                case BuiltInParameter.RBS_SYSTEM_ABBREVIATION_PARAM: return ("System Abbreviation", T, id, false);
                case BuiltInParameter.RBS_PIPE_FLOW_PARAM: return ("Flow", SpecTypeId.Flow, GroupTypeId.Plumbing, false);
                case BuiltInParameter.RBS_PIPE_FLOW_DIRECTION_PARAM: return ("Flow Direction", I, GroupTypeId.Plumbing, false);
                case BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM: return ("System Type", E, GroupTypeId.Plumbing, false);
                case BuiltInParameter.RBS_ELEC_NUMBER_OF_POLES: return ("Number of Poles", I, el, false);
                case BuiltInParameter.RBS_ELEC_VOLTAGE: return ("Voltage", SpecTypeId.ElectricalPotential, el, false);
                case BuiltInParameter.RBS_ELEC_APPARENT_LOAD: return ("Apparent Load", SpecTypeId.ApparentPower, el, false);
                case BuiltInParameter.RBS_ELEC_POWER_FACTOR_STATE: return ("Power Factor State", I, el, false);
                case BuiltInParameter.RBS_ELEC_CIRCUIT_TYPE: return ("Type", I, el, true);
                case BuiltInParameter.PROJECT_NAME: return ("Project Name", T, GroupTypeId.General, false);
                case BuiltInParameter.PROJECT_ADDRESS: return ("Project Address", T, GroupTypeId.General, false);
                case BuiltInParameter.PROJECT_NUMBER: return ("Project Number", T, GroupTypeId.General, false);
                case BuiltInParameter.PROJECT_CLIENT_NAME: return ("Client Name", T, GroupTypeId.General, false);
                case BuiltInParameter.PROJECT_STATUS: return ("Project Status", T, GroupTypeId.General, false);
                case BuiltInParameter.PROJECT_ISSUE_DATE: return ("Project Issue Date", T, GroupTypeId.General, false);
                case BuiltInParameter.PROJECT_AUTHOR: return ("Author", T, GroupTypeId.General, false);
                case BuiltInParameter.PROJECT_BUILDING_NAME: return ("Building Name", T, GroupTypeId.General, false);
                case BuiltInParameter.PROJECT_ORGANIZATION_NAME: return ("Organization Name", T, GroupTypeId.General, false);
                case BuiltInParameter.PROJECT_ORGANIZATION_DESCRIPTION: return ("Organization Description", T, GroupTypeId.General, false);
                default: throw new Autodesk.Revit.Exceptions.ArgumentException("Not a built-in parameter known to this stand-in.", "parameterId");
            }
        }

        internal static StorageType StorageOf(ForgeTypeId spec)
        {
            if (spec == SpecTypeId.String.Text || spec == SpecTypeId.String.Url) return StorageType.String;
            if (spec == SpecTypeId.Int.Integer || spec == SpecTypeId.Boolean.YesNo) return StorageType.Integer;
            if (spec.TypeId.StartsWith("autodesk.spec:reference") || spec == SpecTypeId.Reference.Material) return StorageType.ElementId;
            if (spec.Empty()) return StorageType.None;
            return StorageType.Double;
        }
    }

    public abstract partial class Definition : APIObject
    {
        protected Definition(string name, ForgeTypeId spec, ForgeTypeId group) { Name = name; Spec = spec ?? new ForgeTypeId(); Group = group ?? new ForgeTypeId(); }
        internal ForgeTypeId Spec { get; }
        internal ForgeTypeId Group { get; set; }
        public string Name { get; internal set; }
        public ForgeTypeId GetDataType() => Spec;
        public ForgeTypeId GetSpecTypeId() => Spec;
        public ForgeTypeId GetGroupTypeId() => Group;
        public BuiltInParameterGroup ParameterGroup => UnitUtils.GetBuiltInParameterGroup(Group);
        public ParameterType ParameterType => UnitUtils.GetParameterType(Spec);
        public UnitType UnitType => UnitUtils.GetUnitType(Spec);
    }

    public partial class InternalDefinition : Definition
    {
        internal InternalDefinition(string name, ForgeTypeId spec, ForgeTypeId group, BuiltInParameter builtIn) : base(name, spec, group) { BuiltInParameter = builtIn; }
        public BuiltInParameter BuiltInParameter { get; }
        public bool Visible => true;
        public bool VariesAcrossGroups => false;
    }

    public partial class ExternalDefinition : Definition
    {
        internal ExternalDefinition(string name, ForgeTypeId spec, ForgeTypeId group, Guid guid, string description, bool visible, DefinitionGroup owner) : base(name, spec, group)
        { GUID = guid; Description = description ?? ""; Visible = visible; OwnerGroup = owner; }
        public Guid GUID { get; }
        public string Description { get; }
        public bool Visible { get; }
        /// <summary>
        /// This stub always reports true. In Revit, this property reflects the definition's
        /// user-modifiable setting, which the shared parameter file stores as its own column.
        /// </summary>
        public bool UserModifiable => true;
        public DefinitionGroup OwnerGroup { get; }
    }

    /// <summary>A group of a shared parameter file, owner of its external definitions.</summary>
    public partial class DefinitionGroup : APIObject
    {
        internal DefinitionGroup(string name) { Name = name; }
        public string Name { get; }
    }

    /// <summary>One parameter of one element: a definition and a value in internal units.</summary>
    public partial class Parameter : APIObject
    {
        object value;

        internal Parameter(Element element, Definition definition, ElementId id, bool readOnly, Guid? guid = null)
        {
            Element = element; Definition = definition; Id = id; readOnlyFlag = readOnly; sharedGuid = guid;
            StorageType = BuiltInParameters.StorageOf(definition.GetDataType());
        }
        readonly bool readOnlyFlag;
        readonly Guid? sharedGuid;

        public Element Element { get; }
        public Definition Definition { get; }
        public ElementId Id { get; }
        public StorageType StorageType { get; }
        public bool HasValue => value != null;
        public override bool IsReadOnly => readOnlyFlag;
        /// <summary>
        /// This stub ties this value to the read-only flag. In Revit it is a separate property: a
        /// shared parameter marked not user-modifiable cannot be edited in the user interface, but
        /// the API can still set it.
        /// </summary>
        public bool UserModifiable => !readOnlyFlag;
        public bool IsShared => sharedGuid.HasValue;
        public Guid GUID => sharedGuid ?? throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter is not a shared parameter.");

        /// <summary>Value as stored (internal units), or null if none: stand-in plumbing for snapshots.</summary>
        internal object RawValue { get => value; set => this.value = value; }

        public double AsDouble() => StorageType == StorageType.Double && value != null ? (double)value : 0;
        public int AsInteger() => StorageType == StorageType.Integer && value != null ? (int)value : 0;
        public string AsString() => StorageType == StorageType.String ? (string)value : null;
        public ElementId AsElementId() => StorageType == StorageType.ElementId && value != null ? (ElementId)value : ElementId.InvalidElementId;

        public string AsValueString()
        {
            switch (StorageType)
            {
                case StorageType.Double:
                    if (value == null) return null;
                    ForgeTypeId spec = Definition.GetDataType();
                    return UnitUtils.Format(Element.Document.GetUnits(), spec, (double)value, spec != SpecTypeId.Length);
                case StorageType.Integer:
                    if (value == null) return null;
                    if (Definition.GetDataType() == SpecTypeId.Boolean.YesNo) return (int)value != 0 ? "Yes" : "No";
                    return ((int)value).ToString(CultureInfo.CurrentCulture);
                case StorageType.ElementId:
                    if (value == null) return null;
                    Element e = Element.Document.GetElement((ElementId)value);
                    return e?.Name ?? "";
                case StorageType.String:
                    return (string)value;
            }
            return null;
        }

        void BeforeSet()
        {
            if (IsReadOnly) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter is read-only.");
            Element.Document.CheckModifiable();
        }

        public bool Set(double value)
        {
            BeforeSet();
            if (StorageType != StorageType.Double) return false;
            if (double.IsNaN(value) || double.IsInfinity(value)) throw new Autodesk.Revit.Exceptions.ArgumentException("The value is not a number.", "value");
            this.value = value;
            Element.OnParameterChanged(this);
            return true;
        }
        public bool Set(int value)
        {
            BeforeSet();
            if (StorageType != StorageType.Integer) return false;
            if (Definition.GetDataType() == SpecTypeId.Boolean.YesNo && value != 0 && value != 1)
                throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("value", "A Yes/No parameter takes 0 or 1.");
            this.value = value;
            Element.OnParameterChanged(this);
            return true;
        }
        public bool Set(string value)
        {
            BeforeSet();
            if (StorageType != StorageType.String) return false;
            this.value = value ?? "";
            Element.OnParameterChanged(this);
            return true;
        }
        public bool Set(ElementId value)
        {
            BeforeSet();
            if (value == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("value");
            if (StorageType != StorageType.ElementId) return false;
            this.value = value;
            Element.OnParameterChanged(this);
            return true;
        }
        /// <summary>Parses text written in the document's display unit of the parameter's spec.</summary>
        public bool SetValueString(string text)
        {
            if (StorageType != StorageType.Double && StorageType != StorageType.Integer) return false;
            string t = (text ?? "").Trim();
            ForgeTypeId spec = Definition.GetDataType();
            if (StorageType == StorageType.Integer)
                return int.TryParse(t, NumberStyles.Integer, CultureInfo.CurrentCulture, out int i) && Set(i);
            ForgeTypeId unit = UnitUtils.IsMeasurableSpec(spec) ? Element.Document.GetUnits().GetFormatOptions(spec).GetUnitTypeId() : UnitTypeId.General;
            string sym = UnitUtils.GetSymbol(unit);
            if (sym.Length > 0 && t.EndsWith(sym)) t = t.Substring(0, t.Length - sym.Length).Trim();
            if (!double.TryParse(t, NumberStyles.Float, CultureInfo.CurrentCulture, out double d)) return false;
            return Set(UnitUtils.ConvertToInternalUnits(d, unit));
        }
        public ForgeTypeId GetUnitTypeId()
        {
            ForgeTypeId spec = Definition.GetDataType();
            if (!UnitUtils.IsMeasurableSpec(spec)) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter does not have a measurable spec.");
            return Element.Document.GetUnits().GetFormatOptions(spec).GetUnitTypeId();
        }
        public DisplayUnitType DisplayUnitType
        {
            get
            {
                ForgeTypeId spec = Definition.GetDataType();
                if (!UnitUtils.IsMeasurableSpec(spec)) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter does not have a display unit type.");
                return UnitUtils.GetDisplayUnitType(GetUnitTypeId());
            }
        }
        public ForgeTypeId GetTypeId() => Definition.GetDataType();
        public bool ClearValue() { BeforeSet(); value = null; return true; }
    }

    public partial class ParameterSet : APIObject, IEnumerable
    {
        readonly List<Parameter> items;
        internal ParameterSet(IEnumerable<Parameter> items) { this.items = new List<Parameter>(items); }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public bool Contains(Parameter item) => items.Contains(item);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        public ParameterSetIterator ForwardIterator() => new ParameterSetIterator(items);
    }

    public partial class ParameterSetIterator : IEnumerator
    {
        readonly IEnumerator e;
        internal ParameterSetIterator(IEnumerable items) { e = items.GetEnumerator(); }
        public object Current => e.Current;
        public bool MoveNext() => e.MoveNext();
        public void Reset() => e.Reset();
    }
}
