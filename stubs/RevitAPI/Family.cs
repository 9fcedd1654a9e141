// Stand-in of the host's Revit API (RevitAPI.dll): families. Family, FamilySymbol (a type of a loaded family),
// FamilyInstance, the FamilyManager of a family document (family parameters, family types and their values)
// and Document.LoadFamily, which turns a family document's types into symbols of the target document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class Family : Element
    {
        Category familyCategory = Category.GetCategory(null, BuiltInCategory.OST_GenericModel);
        internal Family() { }

        public Category FamilyCategory
        {
            get => familyCategory;
            set { Document?.CheckModifiable(); familyCategory = value ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("value"); }
        }
        internal void SetCategoryInternal(Category category) => familyCategory = category;
        public ISet<ElementId> GetFamilySymbolIds() => new HashSet<ElementId>(Document.Elements.OfType<FamilySymbol>().Where(s => s.Family == this).Select(s => s.Id));

        internal override Dictionary<string, object> SaveState() { var s = base.SaveState(); s["familyCategory"] = familyCategory; return s; }
        internal override void RestoreState(Dictionary<string, object> s) { base.RestoreState(s); familyCategory = (Category)s["familyCategory"]; }
    }

    public partial class FamilySymbol : ElementType
    {
        bool isActive;
        /// <summary>Instance parameters of the family: definitions and values each new instance receives.</summary>
        internal readonly List<Tuple<Definition, object>> instanceParameters = new List<Tuple<Definition, object>>();
        internal FamilySymbol(Family family) { Family = family; Category = family.FamilyCategory; }

        public Family Family { get; }
        public override string FamilyName => Family.Name;
        public bool IsActive => isActive;
        public void Activate() { Document.CheckModifiable(); isActive = true; }
        internal override bool DependsOn(Element other) => other == Family;

        internal override Dictionary<string, object> SaveState() { var s = base.SaveState(); s["active"] = isActive; return s; }
        internal override void RestoreState(Dictionary<string, object> s) { base.RestoreState(s); isActive = (bool)s["active"]; }
    }

    public partial class FamilyInstance : Element
    {
        FamilySymbol symbol;

        internal FamilyInstance(FamilySymbol symbol, Transform transform)
        {
            this.symbol = symbol;
            Transform = transform;
            Category = symbol.Category;
            Location = new LocationPoint(transform.Origin);
            // A new instance gets only its family's instance parameters plus Comments and Mark. An
            // instance placed in Revit also carries further built-in parameters, such as its phase
            // parameters.
            foreach (var p in symbol.instanceParameters) AddParameter(p.Item1, false, p.Item2);
            AddParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, "");
            AddParameter(BuiltInParameter.ALL_MODEL_MARK, "");
        }

        public FamilySymbol Symbol
        {
            get => symbol;
            set { Document?.CheckModifiable(); symbol = value ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("value"); }
        }
        /// <summary>Placement of the instance: origin at its location point, X along the hand, Y along the facing.</summary>
        internal Transform Transform { get; set; }
        public XYZ HandOrientation => Transform.BasisX;
        public XYZ FacingOrientation => Transform.BasisY;
        public override string Name { get => symbol.Name; set => base.Name = value; }
        public override ElementId GetTypeId() => symbol.Id;
        internal override bool DependsOn(Element other) => other == symbol;

        internal override Dictionary<string, object> SaveState() { var s = base.SaveState(); s["symbol"] = symbol; return s; }
        internal override void RestoreState(Dictionary<string, object> s) { base.RestoreState(s); symbol = (FamilySymbol)s["symbol"]; }
    }

    public partial class FamilyParameter : APIObject
    {
        readonly Document document;
        internal FamilyParameter(Document document, InternalDefinition definition, bool isInstance, ElementId id)
        {
            this.document = document; Definition = definition; IsInstance = isInstance; Id = id;
            StorageType = BuiltInParameters.StorageOf(definition.GetDataType());
        }
        public InternalDefinition Definition { get; }
        public bool IsInstance { get; }
        public ElementId Id { get; }
        public StorageType StorageType { get; }
        public ForgeTypeId GetUnitTypeId()
        {
            ForgeTypeId spec = Definition.GetDataType();
            if (!UnitUtils.IsMeasurableSpec(spec)) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The parameter does not have a measurable spec.");
            return document.GetUnits().GetFormatOptions(spec).GetUnitTypeId();
        }
    }

    public partial class FamilyParameterSet : APIObject, IEnumerable
    {
        readonly List<FamilyParameter> items;
        internal FamilyParameterSet(IEnumerable<FamilyParameter> items) { this.items = items.ToList(); }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>A type of a family document: a value (internal units) for each family parameter.</summary>
    public partial class FamilyType : APIObject
    {
        internal Dictionary<FamilyParameter, object> values = new Dictionary<FamilyParameter, object>();
        internal FamilyType(string name) { Name = name; }
        public string Name { get; internal set; }
        public bool HasValue(FamilyParameter familyParameter) => values.ContainsKey(familyParameter);
        public double? AsDouble(FamilyParameter familyParameter) => values.TryGetValue(familyParameter, out object v) && v is double d ? d : (double?)null;
        public int? AsInteger(FamilyParameter familyParameter) => values.TryGetValue(familyParameter, out object v) && v is int i ? i : (int?)null;
        public string AsString(FamilyParameter familyParameter) => values.TryGetValue(familyParameter, out object v) ? v as string : null;
        public ElementId AsElementId(FamilyParameter familyParameter) => values.TryGetValue(familyParameter, out object v) ? v as ElementId : null;
    }

    /// <summary>The family parameters and types of a family document; Set writes into the current type.</summary>
    public partial class FamilyManager : APIObject
    {
        readonly Document document;
        List<FamilyParameter> parameters = new List<FamilyParameter>();
        List<FamilyType> types = new List<FamilyType>();

        internal FamilyManager(Document document)
        {
            this.document = document;
            // the identity-data type parameters every family template has
            foreach (var b in new[] { BuiltInParameter.ALL_MODEL_DESCRIPTION, BuiltInParameter.ALL_MODEL_MANUFACTURER, BuiltInParameter.ALL_MODEL_MODEL,
                BuiltInParameter.ALL_MODEL_URL, BuiltInParameter.ALL_MODEL_TYPE_COMMENTS, BuiltInParameter.ALL_MODEL_COST, BuiltInParameter.ALL_MODEL_TYPE_MARK })
            {
                // Only these seven identity-data parameters start out in a family document here. A
                // Revit family document also has other built-in type parameters, such as Keynote
                // and Assembly Code.
                var info = BuiltInParameters.Info(b);
                parameters.Add(new FamilyParameter(document, new InternalDefinition(info.name, info.spec, info.group, b), false, new ElementId(b)));
            }
        }

        public FamilyParameterSet Parameters => new FamilyParameterSet(parameters);
        internal IEnumerable<FamilyParameter> ParameterList => parameters;
        internal IEnumerable<FamilyType> TypeList => types;
        /// <summary>Null until a type is created.</summary>
        public FamilyType CurrentType { get; private set; }

        public FamilyParameter AddParameter(string parameterName, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance)
        {
            document.CheckModifiable();
            if (string.IsNullOrEmpty(parameterName)) throw new Autodesk.Revit.Exceptions.ArgumentException("The parameter name is empty.", "parameterName");
            if (parameters.Any(p => p.Definition.Name == parameterName)) throw new Autodesk.Revit.Exceptions.ArgumentException("The parameter name is already in use.", "parameterName");
            if (specTypeId == null || specTypeId.Empty()) throw new Autodesk.Revit.Exceptions.ArgumentException("specTypeId is not a spec identifier.", "specTypeId");
            var fp = new FamilyParameter(document, new InternalDefinition(parameterName, specTypeId, groupTypeId ?? new ForgeTypeId(), BuiltInParameter.INVALID), isInstance, document.NewId());
            parameters.Add(fp);
            return fp;
        }
        public FamilyParameter AddParameter(string parameterName, BuiltInParameterGroup parameterGroup, ParameterType parameterType, bool isInstance)
            => AddParameter(parameterName, UnitUtils.GetGroupTypeId(parameterGroup), UnitUtils.GetSpecTypeId(parameterType), isInstance);

        /// <summary>Creates a type holding the current type's values and makes it current.</summary>
        public FamilyType NewType(string typeName)
        {
            document.CheckModifiable();
            if (string.IsNullOrEmpty(typeName)) throw new Autodesk.Revit.Exceptions.ArgumentException("The type name is empty.", "typeName");
            if (types.Any(t => t.Name == typeName)) throw new Autodesk.Revit.Exceptions.ArgumentException("The type name is already in use.", "typeName");
            var type = new FamilyType(typeName);
            if (CurrentType != null) type.values = new Dictionary<FamilyParameter, object>(CurrentType.values);
            types.Add(type);
            return CurrentType = type;
        }

        public void Set(FamilyParameter familyParameter, double value)
        {
            CheckSet(familyParameter, StorageType.Double);
            if (double.IsNaN(value) || double.IsInfinity(value)) throw new Autodesk.Revit.Exceptions.ArgumentException("The value is not a number.", "value");
            CurrentType.values[familyParameter] = value;
        }
        public void Set(FamilyParameter familyParameter, int value)
        {
            CheckSet(familyParameter, StorageType.Integer);
            if (familyParameter.Definition.GetDataType() == SpecTypeId.Boolean.YesNo && value != 0 && value != 1)
                throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("value", "A Yes/No parameter takes 0 or 1.");
            CurrentType.values[familyParameter] = value;
        }
        public void Set(FamilyParameter familyParameter, string value)
        {
            CheckSet(familyParameter, StorageType.String);
            CurrentType.values[familyParameter] = value ?? "";
        }
        public void Set(FamilyParameter familyParameter, ElementId value)
        {
            CheckSet(familyParameter, StorageType.ElementId);
            CurrentType.values[familyParameter] = value ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("value");
        }
        void CheckSet(FamilyParameter familyParameter, StorageType storage)
        {
            document.CheckModifiable();
            if (familyParameter == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("familyParameter");
            if (!parameters.Contains(familyParameter)) throw new Autodesk.Revit.Exceptions.ArgumentException("The parameter is not a parameter of this family.", "familyParameter");
            if (familyParameter.StorageType != storage) throw new Autodesk.Revit.Exceptions.ArgumentException("The parameter does not store a value of this kind.", "familyParameter");
            if (CurrentType == null) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The family has no current type.");
        }

        internal object SaveState() => Tuple.Create(parameters.ToList(), types.Select(t => Tuple.Create(t, t.Name, new Dictionary<FamilyParameter, object>(t.values))).ToList(), CurrentType);
        internal void RestoreState(object state)
        {
            var s = (Tuple<List<FamilyParameter>, List<Tuple<FamilyType, string, Dictionary<FamilyParameter, object>>>, FamilyType>)state;
            parameters = s.Item1.ToList();
            types = s.Item2.Select(t => { t.Item1.Name = t.Item2; t.Item1.values = new Dictionary<FamilyParameter, object>(t.Item3); return t.Item1; }).ToList();
            CurrentType = s.Item3;
        }
    }

    public partial class Document
    {
        /// <summary>
        /// Loads this family document into the target document (neither may have an open transaction): a family of
        /// the owner family's name with one symbol per family type, or one symbol named like the family when there
        /// is no type. Reloading over a family of the same name is not done by this stand-in: it throws.
        /// </summary>
        public Family LoadFamily(Document targetDocument)
        {
            if (targetDocument == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("targetDocument");
            if (!IsFamilyDocument) throw new Autodesk.Revit.Exceptions.InvalidOperationException("This document is not a family document.");
            if (IsModifiable || targetDocument.IsModifiable) throw new Autodesk.Revit.Exceptions.InvalidOperationException("A document has an open transaction.");
            targetDocument.CheckOpen();
            if (targetDocument.elements.OfType<Family>().Any(f => f.Name == OwnerFamily.Name))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("A family named '" + OwnerFamily.Name + "' is already loaded in the target document.");
            var family = new Family { FamilyCategory = OwnerFamily.FamilyCategory };
            family.SetNameInternal(OwnerFamily.Name);
            targetDocument.AddNew(family);
            var types = FamilyManager.TypeList.ToList();
            if (types.Count == 0) types.Add(new FamilyType(OwnerFamily.Name));
            foreach (FamilyType type in types)
            {
                var symbol = new FamilySymbol(family);
                symbol.SetNameInternal(type.Name);
                foreach (FamilyParameter p in FamilyManager.ParameterList)
                {
                    type.values.TryGetValue(p, out object value);
                    if (p.IsInstance) symbol.instanceParameters.Add(Tuple.Create((Definition)p.Definition, value));
                    else symbol.AddParameter(p.Definition, false, value);
                }
                targetDocument.AddNew(symbol);
            }
            return family;
        }

        /// <summary>
        /// Loads a family file inside an open transaction. The stand-in does not read the file: the family is named
        /// after the file and has one symbol of that name. False (and no family) when a family of that name is loaded.
        /// </summary>
        public bool LoadFamily(string filename, out Family family)
        {
            CheckModifiable();
            if (string.IsNullOrEmpty(filename)) throw new Autodesk.Revit.Exceptions.ArgumentException("The file name is empty.", "filename");
            // No file is opened, so a path to a missing file still loads, and the new family keeps
            // the default Generic Model category. Revit reads the file, so it takes the family's
            // real category and cannot load a family from a file that does not exist.
            string name = Path.GetFileNameWithoutExtension(filename);
            family = null;
            if (elements.OfType<Family>().Any(f => f.Name == name)) return false;
            family = new Family();
            family.SetNameInternal(name);
            AddNew(family);
            var symbol = new FamilySymbol(family);
            symbol.SetNameInternal(name);
            AddNew(symbol);
            return true;
        }
    }
}
