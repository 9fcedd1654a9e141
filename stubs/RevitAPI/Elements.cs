// Stand-in of the host's Revit API (RevitAPI.dll): elements. ElementId, Element with its parameters, categories,
// locations, project information and site location, sketch planes, model curves and forms.
// Members marked "stand-in plumbing" are not Revit API: they let a host example fill a document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class ElementId : IComparable<ElementId>, IEquatable<ElementId>
    {
        public ElementId(int id) { IntegerValue = id; }
        /// <summary>
        /// A value outside the int range throws OverflowException in this stub, unlike Revit, whose
        /// ElementId holds a 64-bit value.
        /// </summary>
        public ElementId(long id) { IntegerValue = checked((int)id); }
        public ElementId(BuiltInParameter parameterId) { IntegerValue = (int)parameterId; }
        public ElementId(BuiltInCategory categoryId) { IntegerValue = (int)categoryId; }
        public int IntegerValue { get; }
        public long Value => IntegerValue;
        public static ElementId InvalidElementId => new ElementId(-1);
        public int Compare(ElementId id) => IntegerValue.CompareTo(id.IntegerValue);
        public int CompareTo(ElementId other) => IntegerValue.CompareTo(other.IntegerValue);
        public bool Equals(ElementId other) => !(other is null) && other.IntegerValue == IntegerValue;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => IntegerValue;
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
        public static bool operator <(ElementId a, ElementId b) => a.IntegerValue < b.IntegerValue;
        public static bool operator >(ElementId a, ElementId b) => a.IntegerValue > b.IntegerValue;
        public override string ToString() => IntegerValue.ToString();
    }

    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_GenericModel = -2000151, OST_MechanicalEquipment = -2001140, OST_DuctCurves = -2008000, OST_DuctFitting = -2008010,
        OST_DuctAccessory = -2008016, OST_DuctTerminal = -2008013, OST_DuctSystem = -2008015, OST_FlexDuctCurves = -2008020,
        OST_PipeCurves = -2008044, OST_PipeFitting = -2008049, OST_PipeAccessory = -2008055, OST_PipingSystem = -2008043,
        OST_PlumbingFixtures = -2001160, OST_ElectricalEquipment = -2001040, OST_ElectricalFixtures = -2001060, OST_ElectricalCircuit = -2008037,
        OST_ConnectorElem = -2000800, OST_Lines = -2000051, OST_SketchLines = -2000045, OST_ProjectInformation = -2003101,
        OST_Levels = -2000240, OST_Sites = -2001260, OST_Walls = -2000011, OST_Rooms = -2000160, OST_MEPSpaces = -2003600,
        OST_Materials = -2000700,
    }

    public enum CategoryType { Invalid = 0, Model = 1, Annotation = 2, Internal = 3, AnalyticalModel = 4 }

    public partial class Category : APIObject
    {
        static readonly Dictionary<BuiltInCategory, string> names = new Dictionary<BuiltInCategory, string>
        {
            [BuiltInCategory.OST_GenericModel] = "Generic Models", [BuiltInCategory.OST_MechanicalEquipment] = "Mechanical Equipment",
            [BuiltInCategory.OST_DuctCurves] = "Ducts", [BuiltInCategory.OST_DuctFitting] = "Duct Fittings",
            [BuiltInCategory.OST_DuctAccessory] = "Duct Accessories", [BuiltInCategory.OST_DuctTerminal] = "Air Terminals",
            [BuiltInCategory.OST_DuctSystem] = "Duct Systems", [BuiltInCategory.OST_FlexDuctCurves] = "Flex Ducts",
            [BuiltInCategory.OST_PipeCurves] = "Pipes", [BuiltInCategory.OST_PipeFitting] = "Pipe Fittings",
            [BuiltInCategory.OST_PipeAccessory] = "Pipe Accessories", [BuiltInCategory.OST_PipingSystem] = "Piping Systems",
            [BuiltInCategory.OST_PlumbingFixtures] = "Plumbing Fixtures", [BuiltInCategory.OST_ElectricalEquipment] = "Electrical Equipment",
            [BuiltInCategory.OST_ElectricalFixtures] = "Electrical Fixtures", [BuiltInCategory.OST_ElectricalCircuit] = "Electrical Circuits",
            [BuiltInCategory.OST_ConnectorElem] = "Connectors", [BuiltInCategory.OST_Lines] = "Lines", [BuiltInCategory.OST_SketchLines] = "Sketch",
            [BuiltInCategory.OST_ProjectInformation] = "Project Information", [BuiltInCategory.OST_Levels] = "Levels",
            [BuiltInCategory.OST_Sites] = "Site", [BuiltInCategory.OST_Walls] = "Walls", [BuiltInCategory.OST_Rooms] = "Rooms",
            [BuiltInCategory.OST_MEPSpaces] = "Spaces", [BuiltInCategory.OST_Materials] = "Materials",
        };

        Category(BuiltInCategory bic) { BuiltInCategory = bic; Id = new ElementId(bic); Name = names[bic]; }
        static readonly Dictionary<BuiltInCategory, Category> all = names.Keys.ToDictionary(k => k, k => new Category(k));

        public ElementId Id { get; }
        public string Name { get; }
        public BuiltInCategory BuiltInCategory { get; }
        public Category Parent => null;
        public CategoryType CategoryType => BuiltInCategory == BuiltInCategory.OST_ProjectInformation ? CategoryType.Internal : BuiltInCategory == BuiltInCategory.OST_Lines ? CategoryType.Annotation : CategoryType.Model;
        public bool AllowsBoundParameters => CategoryType == CategoryType.Model || BuiltInCategory == BuiltInCategory.OST_ProjectInformation;
        /// <summary>
        /// Gives an empty map for every category in this stub, unlike Revit, which lists the
        /// category's subcategories.
        /// </summary>
        public CategoryNameMap SubCategories => new CategoryNameMap();

        /// <summary>
        /// The document argument is ignored in this stub, and only the categories listed in the
        /// names table are known; any other built-in category gives null.
        /// </summary>
        public static Category GetCategory(Document document, BuiltInCategory categoryId) => all.TryGetValue(categoryId, out Category c) ? c : null;
        public static Category GetCategory(Document document, ElementId categoryId) => GetCategory(document, (BuiltInCategory)categoryId.IntegerValue);
        internal static IEnumerable<Category> All => all.Values;
        public override bool Equals(object obj) => obj is Category c && c.Id == Id;
        public override int GetHashCode() => Id.GetHashCode();
    }

    public partial class CategoryNameMap : APIObject, IEnumerable
    {
        internal readonly Dictionary<string, Category> items = new Dictionary<string, Category>();
        public int Size => items.Count;
        public bool Contains(string key) => items.ContainsKey(key);
        public Category get_Item(string key) => items.TryGetValue(key, out Category c) ? c : null;
        public IEnumerator GetEnumerator() => items.Values.GetEnumerator();
    }

    public partial class Categories : CategoryNameMap
    {
        /// <summary>
        /// Holds only the categories of the names table, keyed by their English name, unlike Revit,
        /// whose document categories cover every category of the document.
        /// </summary>
        internal Categories() { foreach (Category c in Category.All) items[c.Name] = c; }
        public Category get_Item(BuiltInCategory categoryId) => Category.GetCategory(null, categoryId);
        public new Category get_Item(string name) => base.get_Item(name);
    }

    public partial class CategorySet : APIObject, IEnumerable
    {
        readonly List<Category> items = new List<Category>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public bool Insert(Category item) { if (items.Contains(item)) return false; items.Add(item); return true; }
        public bool Contains(Category item) => items.Contains(item);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>An element of a document: id, name, category, location and parameters.</summary>
    public partial class Element : APIObject
    {
        internal readonly List<Parameter> parameters = new List<Parameter>();
        string name = "";

        /// <summary>Stand-in plumbing (not Revit API): an element not yet in a document; see Document.AddElement.</summary>
        public Element() { }

        public ElementId Id { get; internal set; } = ElementId.InvalidElementId;
        public string UniqueId { get; internal set; } = "";
        public Document Document { get; internal set; }
        public bool IsValidObject => Document != null && Document.Contains(this);

        public virtual string Name
        {
            get => name;
            // This stub checks only for a transaction and for null; Revit also rejects names with
            // prohibited characters or names already used by another element of the same kind.
            set
            {
                if (Document != null) Document.CheckModifiable();
                name = value ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("value");
            }
        }
        /// <summary>Stand-in plumbing (not Revit API): sets the name without a transaction.</summary>
        internal void SetNameInternal(string value) => name = value;

        /// <summary>Category; settable as stand-in plumbing (Revit sets it when the element is created).</summary>
        public virtual Category Category { get; set; }
        /// <summary>Location; settable as stand-in plumbing (Revit sets it when the element is created).</summary>
        public Location Location { get; set; }
        public bool Pinned { get; set; }
        public ElementId LevelId { get; set; } = ElementId.InvalidElementId;
        public virtual ElementId GetTypeId() => ElementId.InvalidElementId;
        public bool CanHaveTypeAssigned() => this is FamilyInstance;
        /// <summary>
        /// Only a family instance given a family symbol id can change type in this stub; every
        /// other element throws, unlike Revit, which also lets walls and other typed elements
        /// change type.
        /// </summary>
        public ElementId ChangeTypeId(ElementId typeId)
        {
            Document.CheckModifiable();
            if (this is FamilyInstance fi && Document.GetElement(typeId) is FamilySymbol fs) { fi.Symbol = fs; return typeId; }
            throw new Autodesk.Revit.Exceptions.ArgumentException("The type cannot be assigned to this element.", "typeId");
        }

        public ParameterSet Parameters => new ParameterSet(parameters);
        public IList<Parameter> GetOrderedParameters() => parameters.ToList();
        public IList<Parameter> GetParameters(string name) => parameters.Where(p => p.Definition.Name == name).ToList();
        public Parameter LookupParameter(string name) => parameters.FirstOrDefault(p => p.Definition.Name == name);
        public Parameter get_Parameter(BuiltInParameter parameterId) => parameterId == BuiltInParameter.INVALID ? null : parameters.FirstOrDefault(p => p.Definition is InternalDefinition d && d.BuiltInParameter == parameterId);
        public Parameter get_Parameter(Guid guid) => parameters.FirstOrDefault(p => p.IsShared && p.GUID == guid);
        public Parameter get_Parameter(Definition definition) => parameters.FirstOrDefault(p => p.Definition == definition || (p.Definition.Name == definition.Name && p.Definition.GetType() == definition.GetType() && (!(definition is ExternalDefinition ed) || p.IsShared && p.GUID == ed.GUID)));
        /// <summary>
        /// This stub matches the parameter whose definition name equals the type id string, unlike
        /// Revit, which matches the parameter's identifier.
        /// </summary>
        public Parameter GetParameter(ForgeTypeId parameterTypeId) => parameters.FirstOrDefault(p => p.Definition.Name == parameterTypeId.TypeId);

        /// <summary>Stand-in plumbing (not Revit API): adds a project (non-built-in) parameter with a data type and a value (internal units; null for none).</summary>
        public Parameter AddParameter(string name, ForgeTypeId specTypeId, object value = null, ForgeTypeId groupTypeId = null)
        {
            var p = new Parameter(this, new InternalDefinition(name, specTypeId, groupTypeId ?? GroupTypeId.Data, BuiltInParameter.INVALID), new ElementId(-(900000 + parameters.Count)), false);
            p.RawValue = Normalize(p, value);
            parameters.Add(p);
            return p;
        }
        /// <summary>Stand-in plumbing (not Revit API): adds (or returns) a built-in parameter of the element with a value (internal units).</summary>
        public Parameter AddParameter(BuiltInParameter builtIn, object value = null)
        {
            Parameter p = get_Parameter(builtIn);
            if (p == null)
            {
                var info = BuiltInParameters.Info(builtIn);
                p = new Parameter(this, new InternalDefinition(info.name, info.spec, info.group, builtIn), new ElementId(builtIn), info.readOnly);
                parameters.Add(p);
            }
            if (value != null) p.RawValue = Normalize(p, value);
            return p;
        }
        internal Parameter AddShared(ExternalDefinition definition)
        {
            var p = new Parameter(this, definition, new ElementId(-(800000 + Math.Abs(definition.GUID.GetHashCode() % 100000))), false, definition.GUID);
            parameters.Add(p);
            return p;
        }
        internal Parameter AddParameter(Definition definition, bool readOnly, object value)
        {
            var p = definition is ExternalDefinition ed ? new Parameter(this, definition, new ElementId(-800000), false, ed.GUID)
                : new Parameter(this, definition, definition is InternalDefinition d && d.BuiltInParameter != BuiltInParameter.INVALID ? new ElementId(d.BuiltInParameter) : new ElementId(-(900000 + parameters.Count)), readOnly);
            p.RawValue = value;
            parameters.Add(p);
            return p;
        }
        static object Normalize(Parameter p, object value)
        {
            switch (value)
            {
                case null: return null;
                case bool b: return b ? 1 : 0;
                case int i when p.StorageType == StorageType.Double: return (double)i;
                case double d when p.StorageType == StorageType.Integer: return (int)d;
                case int i when p.StorageType == StorageType.ElementId: return new ElementId(i);
                default: return value;
            }
        }

        /// <summary>True when deleting the other element deletes this one too (a family's types, a type's instances).</summary>
        internal virtual bool DependsOn(Element other) => false;

        /// <summary>Called after a parameter of this element changed; elements whose shape follows a parameter react.</summary>
        internal virtual void OnParameterChanged(Parameter parameter) { }

        /// <summary>
        /// The options argument is ignored in this stub. Only elements that override GetSolids
        /// (extrusions here) give any geometry; all others give an empty geometry element, unlike
        /// Revit.
        /// </summary>
        public virtual GeometryElement get_Geometry(Options options) => new GeometryElement(GetSolids());
        /// <summary>The element's solids in model coordinates (stand-in plumbing: forms compute them; others have none).</summary>
        internal virtual IEnumerable<GeometryObject> GetSolids() => Enumerable.Empty<GeometryObject>();
        internal Face FaceAt(int index)
        {
            int i = 0;
            foreach (GeometryObject o in GetSolids())
                if (o is Solid s) foreach (Face f in s.Faces) { if (i == index) return f; i++; }
            return null;
        }
        /// <summary>
        /// The view argument is ignored in this stub. The box spans solid edges and the location
        /// point or curve, and it is null when there are none.
        /// </summary>
        public virtual BoundingBoxXYZ get_BoundingBox(View view)
        {
            var pts = new List<XYZ>();
            foreach (GeometryObject o in GetSolids())
                if (o is Solid s) foreach (Edge e in s.Edges) pts.AddRange(e.Tessellate());
            if (Location is LocationPoint lp) pts.Add(lp.Point);
            if (Location is LocationCurve lc) pts.AddRange(lc.Curve.Tessellate());
            if (pts.Count == 0) return null;
            return new BoundingBoxXYZ { Min = new XYZ(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Min(p => p.Z)), Max = new XYZ(pts.Max(p => p.X), pts.Max(p => p.Y), pts.Max(p => p.Z)) };
        }

        /// <summary>Saves what a transaction may change (name, location, parameter values); used for roll-back.</summary>
        internal virtual Dictionary<string, object> SaveState()
        {
            var s = new Dictionary<string, object>
            {
                ["name"] = name,
                ["category"] = Category,
                ["location"] = Location?.Save(),
                ["params"] = parameters.ToList(),
                ["values"] = parameters.Select(p => p.RawValue).ToList(),
            };
            return s;
        }
        internal virtual void RestoreState(Dictionary<string, object> s)
        {
            name = (string)s["name"];
            Category = (Category)s["category"];
            Location?.Restore(s["location"]);
            parameters.Clear();
            parameters.AddRange((List<Parameter>)s["params"]);
            var values = (List<object>)s["values"];
            for (int i = 0; i < parameters.Count; i++) parameters[i].RawValue = values[i];
        }
        public override string ToString() => GetType().Name + " " + Id + " " + Name;
    }

    public partial class ElementType : Element
    {
        public ElementType() { }
        /// <summary>
        /// Gives the stub's class name in this stub, unlike Revit, which gives the name of the
        /// element's family.
        /// </summary>
        public virtual string FamilyName => GetType().Name;
        public bool CanBeDeleted => true;
    }

    public partial class View : Element { }

    public partial class Level : Element
    {
        /// <summary>
        /// Setting the elevation needs no open transaction in this stub, unlike Revit, which throws
        /// when the document is changed outside one.
        /// </summary>
        public double Elevation { get; set; }
    }

    public partial class ElementSet : APIObject, IEnumerable
    {
        readonly List<Element> items = new List<Element>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public bool Insert(Element element) { if (items.Contains(element)) return false; items.Add(element); return true; }
        public bool Contains(Element element) => items.Contains(element);
        public int Erase(Element element) => items.Remove(element) ? 1 : 0;
        public void Clear() => items.Clear();
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        public ElementSetIterator ForwardIterator() => new ElementSetIterator(items);
    }

    public partial class ElementSetIterator : IEnumerator
    {
        readonly IEnumerator e;
        internal ElementSetIterator(IEnumerable items) { e = items.GetEnumerator(); }
        public object Current => e.Current;
        public bool MoveNext() => e.MoveNext();
        public void Reset() => e.Reset();
    }

    public abstract partial class Location : APIObject
    {
        internal Element Owner { get; set; }
        public abstract bool Move(XYZ translation);
        public abstract bool Rotate(Line axis, double angle);
        internal abstract object Save();
        internal abstract void Restore(object state);
    }

    public partial class LocationPoint : Location
    {
        XYZ point;
        /// <summary>Stand-in plumbing (not Revit API): a location at a point.</summary>
        public LocationPoint(XYZ point, double rotation = 0) { this.point = point; Rotation = rotation; }
        public XYZ Point
        {
            get => point;
            set { Owner?.Document?.CheckModifiable(); point = value; }
        }
        public double Rotation { get; internal set; }
        public override bool Move(XYZ translation)
        {
            Owner?.Document?.CheckModifiable();
            if (Owner is FamilyInstance fi) fi.Transform = Transform.CreateTranslation(translation).Multiply(fi.Transform);
            point = point + translation;
            return true;
        }
        public override bool Rotate(Line axis, double angle)
        {
            Owner?.Document?.CheckModifiable();
            Transform t = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin);
            if (Owner is FamilyInstance fi) fi.Transform = t.Multiply(fi.Transform);
            point = t.OfPoint(point);
            if (axis.Direction.IsAlmostEqualTo(XYZ.BasisZ) || axis.Direction.IsAlmostEqualTo(-XYZ.BasisZ)) Rotation += axis.Direction.Z > 0 ? angle : -angle;
            return true;
        }
        internal override object Save() => Tuple.Create(point, Rotation, (Owner as FamilyInstance)?.Transform);
        internal override void Restore(object state)
        {
            var s = (Tuple<XYZ, double, Transform>)state;
            point = s.Item1; Rotation = s.Item2;
            if (Owner is FamilyInstance fi) fi.Transform = s.Item3;
        }
    }

    public partial class LocationCurve : Location
    {
        Curve curve;
        /// <summary>Stand-in plumbing (not Revit API): a location along a curve.</summary>
        public LocationCurve(Curve curve) { this.curve = curve; }
        public Curve Curve
        {
            get => curve;
            set { Owner?.Document?.CheckModifiable(); curve = value; }
        }
        public override bool Move(XYZ translation) { Owner?.Document?.CheckModifiable(); curve = curve.CreateTransformed(Transform.CreateTranslation(translation)); return true; }
        public override bool Rotate(Line axis, double angle) { Owner?.Document?.CheckModifiable(); curve = curve.CreateTransformed(Transform.CreateRotationAtPoint(axis.Direction, angle, axis.Origin)); return true; }
        internal override object Save() => curve;
        internal override void Restore(object state) => curve = (Curve)state;
    }

    public static partial class ElementTransformUtils
    {
        public static void MoveElement(Document document, ElementId elementToMove, XYZ translation)
        {
            document.CheckModifiable();
            Element e = document.GetElement(elementToMove) ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.", "elementToMove");
            if (e.Location == null || !e.Location.Move(translation)) throw new Autodesk.Revit.Exceptions.ArgumentException("The element cannot be moved.", "elementToMove");
        }
        public static void MoveElements(Document document, ICollection<ElementId> elementsToMove, XYZ translation)
        {
            foreach (ElementId id in elementsToMove) MoveElement(document, id, translation);
        }
        public static void RotateElement(Document document, ElementId elementToRotate, Line axis, double angle)
        {
            document.CheckModifiable();
            Element e = document.GetElement(elementToRotate) ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.", "elementToRotate");
            if (e.Location == null || !e.Location.Rotate(axis, angle)) throw new Autodesk.Revit.Exceptions.ArgumentException("The element cannot be rotated.", "elementToRotate");
        }
    }

    public partial class ProjectInfo : Element
    {
        /// <summary>Stand-in plumbing (not Revit API).</summary>
        public ProjectInfo()
        {
            Category = Category.GetCategory(null, BuiltInCategory.OST_ProjectInformation);
            foreach (var b in new[] { BuiltInParameter.PROJECT_NAME, BuiltInParameter.PROJECT_ADDRESS, BuiltInParameter.PROJECT_NUMBER, BuiltInParameter.PROJECT_CLIENT_NAME,
                BuiltInParameter.PROJECT_STATUS, BuiltInParameter.PROJECT_ISSUE_DATE, BuiltInParameter.PROJECT_AUTHOR, BuiltInParameter.PROJECT_BUILDING_NAME, BuiltInParameter.PROJECT_ORGANIZATION_NAME })
                AddParameter(b, "");
            SetNameInternal("Project Information");
        }
        public new string Name { get => get_Parameter(BuiltInParameter.PROJECT_NAME).AsString(); set => get_Parameter(BuiltInParameter.PROJECT_NAME).Set(value); }
        public string Address { get => get_Parameter(BuiltInParameter.PROJECT_ADDRESS).AsString(); set => get_Parameter(BuiltInParameter.PROJECT_ADDRESS).Set(value); }
        public string Number { get => get_Parameter(BuiltInParameter.PROJECT_NUMBER).AsString(); set => get_Parameter(BuiltInParameter.PROJECT_NUMBER).Set(value); }
        public string ClientName { get => get_Parameter(BuiltInParameter.PROJECT_CLIENT_NAME).AsString(); set => get_Parameter(BuiltInParameter.PROJECT_CLIENT_NAME).Set(value); }
        public string Status { get => get_Parameter(BuiltInParameter.PROJECT_STATUS).AsString(); set => get_Parameter(BuiltInParameter.PROJECT_STATUS).Set(value); }
        public string IssueDate { get => get_Parameter(BuiltInParameter.PROJECT_ISSUE_DATE).AsString(); set => get_Parameter(BuiltInParameter.PROJECT_ISSUE_DATE).Set(value); }
        public string Author { get => get_Parameter(BuiltInParameter.PROJECT_AUTHOR).AsString(); set => get_Parameter(BuiltInParameter.PROJECT_AUTHOR).Set(value); }
        public string BuildingName { get => get_Parameter(BuiltInParameter.PROJECT_BUILDING_NAME).AsString(); set => get_Parameter(BuiltInParameter.PROJECT_BUILDING_NAME).Set(value); }
        public string OrganizationName { get => get_Parameter(BuiltInParameter.PROJECT_ORGANIZATION_NAME).AsString(); set => get_Parameter(BuiltInParameter.PROJECT_ORGANIZATION_NAME).Set(value); }
    }

    /// <summary>The geographic site of the project: latitude and longitude in radians.</summary>
    public partial class SiteLocation : ElementType
    {
        double latitude, longitude, elevation, timeZone;
        string placeName = "";
        /// <summary>Stand-in plumbing (not Revit API).</summary>
        public SiteLocation() { SetNameInternal("Internal"); }
        void Check() => Document?.CheckModifiable();
        public double Latitude
        {
            get => latitude;
            set { Check(); if (Math.Abs(value) > Math.PI / 2 + 1e-12) throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("value", "Latitude must be between -PI/2 and PI/2."); latitude = value; }
        }
        public double Longitude
        {
            get => longitude;
            set { Check(); if (Math.Abs(value) > Math.PI + 1e-12) throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("value", "Longitude must be between -PI and PI."); longitude = value; }
        }
        public double Elevation { get => elevation; set { Check(); elevation = value; } }
        public double TimeZone { get => timeZone; set { Check(); timeZone = value; } }
        public string PlaceName { get => placeName; set { Check(); placeName = value ?? ""; } }
        public string GeoCoordinateSystemId => "";
        internal override Dictionary<string, object> SaveState()
        {
            var s = base.SaveState();
            s["site"] = Tuple.Create(latitude, longitude, elevation, timeZone, placeName);
            return s;
        }
        internal override void RestoreState(Dictionary<string, object> s)
        {
            base.RestoreState(s);
            var t = (Tuple<double, double, double, double, string>)s["site"];
            latitude = t.Item1; longitude = t.Item2; elevation = t.Item3; timeZone = t.Item4; placeName = t.Item5;
        }
    }

    public partial class ProjectLocation : Element
    {
        /// <summary>Stand-in plumbing (not Revit API).</summary>
        public ProjectLocation() { SetNameInternal("Internal"); }
        public SiteLocation GetSiteLocation() => Document.SiteLocation;
        public SiteLocation SiteLocation => Document.SiteLocation;
    }

    public partial class ProjectLocationSet : APIObject, IEnumerable
    {
        readonly List<ProjectLocation> items;
        internal ProjectLocationSet(IEnumerable<ProjectLocation> items) { this.items = items.ToList(); }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public ProjectLocation get_Item(int index) => items[index];
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class SketchPlane : Element
    {
        Plane plane;
        public static SketchPlane Create(Document document, Plane plane)
        {
            if (plane == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("plane");
            document.CheckModifiable();
            var sp = new SketchPlane { plane = plane };
            sp.SetNameInternal("<not associated>");
            return document.AddNew(sp);
        }
        public static SketchPlane Create(Document document, Reference planarFaceReference)
        {
            Element e = document.GetElement(planarFaceReference.ElementId);
            if (!(planarFaceReference.Target is PlanarFace f)) throw new Autodesk.Revit.Exceptions.ArgumentException("The reference is not a planar face.", "planarFaceReference");
            return Create(document, Plane.CreateByOriginAndBasis(f.Origin, f.XVector, f.YVector));
        }
        /// <summary>
        /// The datum argument is ignored in this stub. It always gives a horizontal plane through
        /// the origin, unlike Revit, which uses the plane of the level, grid or reference plane.
        /// </summary>
        public static SketchPlane Create(Document document, ElementId datumId) => Create(document, Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero));
        public Plane GetPlane() => plane;
        public Plane Plane => plane;
    }

    public partial class CurveElement : Element
    {
        Curve curve;
        public Curve GeometryCurve
        {
            get => curve;
            set { Document?.CheckModifiable(); curve = value; if (Location is LocationCurve lc) lc.Curve = value; }
        }
        internal void SetCurve(Curve c) { curve = c; Location = new LocationCurve(c) { Owner = this }; }
        public SketchPlane SketchPlane { get; set; }
        public CurveElementType CurveElementType => CurveElementType.ModelCurve;
        public Reference GeometryReference => new Reference(this, ElementReferenceType.REFERENCE_TYPE_LINEAR, 0, null);
        internal override Dictionary<string, object> SaveState() { var s = base.SaveState(); s["curve"] = curve; return s; }
        internal override void RestoreState(Dictionary<string, object> s) { base.RestoreState(s); curve = (Curve)s["curve"]; }
    }

    public enum CurveElementType { Invalid = -1, ModelCurve = 0, DetailCurve = 1 }

    public partial class ModelCurve : CurveElement { }
    public partial class ModelLine : ModelCurve { }
    public partial class ModelArc : ModelCurve { }
    public partial class ModelNurbSpline : ModelCurve { }

    public partial class Sketch : Element
    {
        internal Sketch(CurveArrArray profile, SketchPlane sketchPlane) { Profile = profile; SketchPlane = sketchPlane; }
        public CurveArrArray Profile { get; }
        public SketchPlane SketchPlane { get; }
    }

    /// <summary>A solid or void form of a family document.</summary>
    public abstract partial class GenericForm : Element
    {
        bool isSolid = true, visible = true;
        public bool IsSolid { get => isSolid; set { Document?.CheckModifiable(); isSolid = value; } }
        public bool Visible { get => visible; set { Document?.CheckModifiable(); visible = value; } }
        public ElementId Subcategory { get; set; } = ElementId.InvalidElementId;
        internal void InitSolid(bool solid) => isSolid = solid;
        internal override Dictionary<string, object> SaveState() { var s = base.SaveState(); s["form"] = Tuple.Create(isSolid, visible); return s; }
        internal override void RestoreState(Dictionary<string, object> s) { base.RestoreState(s); var t = (Tuple<bool, bool>)s["form"]; isSolid = t.Item1; visible = t.Item2; }

        /// <summary>Builds a solid by sweeping polygon loops (each tessellated curve loop) along a direction.</summary>
        internal Solid Prism(IList<IList<XYZ>> loops, XYZ normal, double start, double end)
        {
            var solid = new Solid();
            int index = 0;
            void Add(Face f) { f.Reference = new Reference(this, ElementReferenceType.REFERENCE_TYPE_SURFACE, index++, f); solid.Faces.Append(f); }
            double lo = Math.Min(start, end), hi = Math.Max(start, end);
            foreach (IList<XYZ> raw in loops)
            {
                // orient each loop counterclockwise about the normal
                var loop = raw.ToList();
                XYZ area = XYZ.Zero;
                for (int i = 0; i < loop.Count; i++) area += loop[i].CrossProduct(loop[(i + 1) % loop.Count]);
                if (area.DotProduct(normal) < 0) loop.Reverse();
                var bottom = loop.Select(p => p + normal * lo).ToList();
                var top = loop.Select(p => p + normal * hi).ToList();
                XYZ refX = (loop[1] - loop[0]).Normalize();
                Add(new PlanarFace(bottom[0], normal.Negate(), refX, Enumerable.Reverse(bottom).ToList()));
                Add(new PlanarFace(top[0], normal, refX, top));
                for (int i = 0; i < loop.Count; i++)
                {
                    int j = (i + 1) % loop.Count;
                    XYZ edge = loop[j] - loop[i];
                    if (edge.IsZeroLength()) continue;
                    XYZ outward = edge.CrossProduct(normal).Normalize();
                    Add(new PlanarFace(bottom[i], outward, edge.Normalize(), new List<XYZ> { bottom[i], bottom[j], top[j], top[i] }));
                }
            }
            return solid;
        }

        internal static List<IList<XYZ>> Loops(CurveArrArray profile)
        {
            var loops = new List<IList<XYZ>>();
            foreach (CurveArray ca in profile)
            {
                var pts = new List<XYZ>();
                foreach (Curve c in ca)
                {
                    var t = c.Tessellate();
                    foreach (XYZ p in t.Take(t.Count - 1)) pts.Add(p);
                }
                if (pts.Count >= 3) loops.Add(pts);
            }
            return loops;
        }
    }

    public partial class Extrusion : GenericForm
    {
        internal Extrusion(CurveArrArray profile, SketchPlane sketchPlane) { Sketch = new Sketch(profile, sketchPlane); }
        public Sketch Sketch { get; }
        public double StartOffset { get => get_Parameter(BuiltInParameter.EXTRUSION_START_PARAM).AsDouble(); set => get_Parameter(BuiltInParameter.EXTRUSION_START_PARAM).Set(value); }
        public double EndOffset { get => get_Parameter(BuiltInParameter.EXTRUSION_END_PARAM).AsDouble(); set => get_Parameter(BuiltInParameter.EXTRUSION_END_PARAM).Set(value); }
        /// <summary>
        /// Curved profile edges are tessellated into straight segments in this stub, so the solid
        /// has only planar faces, unlike Revit, which keeps the true curved faces.
        /// </summary>
        internal override IEnumerable<GeometryObject> GetSolids()
        {
            yield return Prism(Loops(Sketch.Profile), Sketch.SketchPlane.GetPlane().Normal, StartOffset, EndOffset);
        }
    }

    public partial class Revolution : GenericForm
    {
        /// <summary>
        /// Revolution does not override GetSolids in this stub, so its geometry and bounding box
        /// carry no solid, unlike Revit, which gives the revolved solid.
        /// </summary>
        internal Revolution(CurveArrArray profile, SketchPlane sketchPlane, Line axis)
        {
            Sketch = new Sketch(profile, sketchPlane);
            // the axis is a sketch line of the revolution, not an element of its own in the document
            Axis = new ModelLine { Category = Category.GetCategory(null, BuiltInCategory.OST_SketchLines), SketchPlane = sketchPlane };
            Axis.SetCurve(axis);
        }
        public Sketch Sketch { get; }
        public ModelLine Axis { get; }
        public double StartAngle { get => get_Parameter(BuiltInParameter.REVOLUTION_START_ANGLE).AsDouble(); set => get_Parameter(BuiltInParameter.REVOLUTION_START_ANGLE).Set(value); }
        public double EndAngle { get => get_Parameter(BuiltInParameter.REVOLUTION_END_ANGLE).AsDouble(); set => get_Parameter(BuiltInParameter.REVOLUTION_END_ANGLE).Set(value); }
    }
}
