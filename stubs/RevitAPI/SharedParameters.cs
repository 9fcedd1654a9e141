// Stand-in of the host's Revit API (RevitAPI.dll): shared parameter files and parameter bindings. The application
// reads the file named in SharedParametersFilename in Revit's tab-separated text format (*META, *GROUP and *PARAM
// lines) and writes it back when a group or definition is created; binding a definition to categories gives the
// elements of those categories in the document the shared parameter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        public string SharedParametersFilename { get; set; } = "";

        /// <summary>The shared parameter file, or null when none is set or the file does not exist.</summary>
        public DefinitionFile OpenSharedParameterFile()
        {
            if (string.IsNullOrEmpty(SharedParametersFilename) || !File.Exists(SharedParametersFilename)) return null;
            return new DefinitionFile(SharedParametersFilename);
        }
    }
}

namespace Autodesk.Revit.DB
{
    public partial class DefinitionFile : APIObject
    {
        // the file's data type names and the specs they stand for
        static readonly Dictionary<string, ForgeTypeId> dataTypes = new Dictionary<string, ForgeTypeId>
        {
            ["TEXT"] = SpecTypeId.String.Text, ["INTEGER"] = SpecTypeId.Int.Integer, ["NUMBER"] = SpecTypeId.Number,
            ["LENGTH"] = SpecTypeId.Length, ["AREA"] = SpecTypeId.Area, ["VOLUME"] = SpecTypeId.Volume, ["ANGLE"] = SpecTypeId.Angle,
            ["YESNO"] = SpecTypeId.Boolean.YesNo, ["URL"] = SpecTypeId.String.Url, ["HVAC_AIR_FLOW"] = SpecTypeId.AirFlow,
            ["HVAC_PRESSURE"] = SpecTypeId.HvacPressure, ["HVAC_TEMPERATURE"] = SpecTypeId.HvacTemperature,
        };

        internal DefinitionFile(string filename)
        {
            Filename = filename;
            Groups = new DefinitionGroups(this);
            var ids = new Dictionary<string, DefinitionGroup>();
            foreach (string[] f in File.ReadAllLines(filename).Select(l => l.Split('\t')))
            {
                if (f[0] == "GROUP" && f.Length > 2) ids[f[1]] = Groups.Add(f[2]);
                else if (f[0] == "PARAM" && f.Length > 6 && ids.TryGetValue(f[5], out DefinitionGroup g))
                    g.Definitions.Add(new ExternalDefinition(f[2], dataTypes.TryGetValue(f[3], out ForgeTypeId spec) ? spec : SpecTypeId.String.Text,
                        GroupTypeId.Data, new Guid(f[1]), f.Length > 7 ? f[7] : "", f[6] == "1", g));
            }
        }

        public string Filename { get; }
        public DefinitionGroups Groups { get; }

        internal void Save()
        {
            var lines = new List<string> { "# This is a Revit shared parameter file.", "# Do not edit manually.", "*META\tVERSION\tMINVERSION", "META\t2\t1", "*GROUP\tID\tNAME" };
            var groups = Groups.Cast<DefinitionGroup>().ToList();
            lines.AddRange(groups.Select((g, i) => "GROUP\t" + (i + 1) + "\t" + g.Name));
            lines.Add("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE\tHIDEWHENNOVALUE");
            for (int i = 0; i < groups.Count; i++)
                foreach (ExternalDefinition d in groups[i].Definitions)
                    lines.Add(string.Join("\t", "PARAM", d.GUID.ToString(), d.Name, dataTypes.FirstOrDefault(t => t.Value == d.GetDataType()).Key ?? "TEXT", "", (i + 1).ToString(), d.Visible ? "1" : "0", d.Description, "1", "0"));
            File.WriteAllLines(Filename, lines);
        }
    }

    public partial class DefinitionGroups : APIObject, IEnumerable
    {
        readonly DefinitionFile file;
        readonly List<DefinitionGroup> items = new List<DefinitionGroup>();
        internal DefinitionGroups(DefinitionFile file) { this.file = file; }
        public int Size => items.Count;
        public DefinitionGroup get_Item(string name) => items.FirstOrDefault(g => g.Name == name);
        public DefinitionGroup Create(string name)
        {
            if (get_Item(name) != null) throw new Autodesk.Revit.Exceptions.ArgumentException("A group of this name already exists.", "name");
            DefinitionGroup group = Add(name);
            file.Save();
            return group;
        }
        internal DefinitionGroup Add(string name)
        {
            var group = new DefinitionGroup(name) { Definitions = new Definitions(file) };
            items.Add(group);
            return group;
        }
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class DefinitionGroup
    {
        public Definitions Definitions { get; internal set; }
    }

    public partial class Definitions : APIObject, IEnumerable
    {
        readonly DefinitionFile file;
        readonly List<Definition> items = new List<Definition>();
        internal Definitions(DefinitionFile file) { this.file = file; }
        public int Size => items.Count;
        public Definition get_Item(string name) => items.FirstOrDefault(d => d.Name == name);
        public Definition Create(ExternalDefinitionCreationOptions options)
        {
            if (get_Item(options.Name) != null) throw new Autodesk.Revit.Exceptions.ArgumentException("A definition of this name already exists in the group.", "options");
            DefinitionGroup group = file.Groups.Cast<DefinitionGroup>().First(g => g.Definitions == this);
            var definition = new ExternalDefinition(options.Name, options.Type, GroupTypeId.Data, options.GUID ?? Guid.NewGuid(), options.Description, options.Visible, group);
            items.Add(definition);
            file.Save();
            return definition;
        }
        internal void Add(Definition definition) => items.Add(definition);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class ExternalDefinitionCreationOptions : APIObject
    {
        public ExternalDefinitionCreationOptions(string name, ForgeTypeId dataType) { Name = name; Type = dataType; }
        public string Name { get; set; }
        public ForgeTypeId Type { get; set; }
        public Guid? GUID { get; set; }
        public string Description { get; set; } = "";
        public bool Visible { get; set; } = true;
    }

    public abstract partial class Binding : APIObject { }

    public abstract partial class ElementBinding : Binding
    {
        protected ElementBinding(CategorySet categories) { Categories = categories ?? new CategorySet(); }
        public CategorySet Categories { get; set; }
    }

    public partial class InstanceBinding : ElementBinding
    {
        public InstanceBinding(CategorySet categories) : base(categories) { }
    }

    public partial class TypeBinding : ElementBinding
    {
        public TypeBinding(CategorySet categories) : base(categories) { }
    }

    /// <summary>The document's parameter bindings: each bound definition reaches the elements of its categories.</summary>
    public partial class BindingMap : APIObject
    {
        readonly Document document;
        readonly Dictionary<Definition, Binding> items = new Dictionary<Definition, Binding>();
        internal BindingMap(Document document) { this.document = document; }
        public int Size => items.Count;
        public bool Contains(Definition key) => items.ContainsKey(key);
        public Binding get_Item(Definition key) => items.TryGetValue(key, out Binding b) ? b : null;
        public bool Insert(Definition key, Binding item) => Insert(key, item, GroupTypeId.Data);
        public bool Insert(Definition key, Binding item, ForgeTypeId groupTypeId)
        {
            if (Contains(key)) return false;
            return ReInsert(key, item, groupTypeId);
        }
        public bool ReInsert(Definition key, Binding item, ForgeTypeId groupTypeId)
        {
            document.CheckModifiable();
            if (!(key is ExternalDefinition definition)) throw new Autodesk.Revit.Exceptions.ArgumentException("Only shared parameter definitions can be bound here.", "key");
            var binding = item as ElementBinding ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("item");
            items[key] = item;
            foreach (Element e in document.Elements.ToList())
                if (e.Category != null && binding.Categories.Contains(e.Category) && (e is ElementType) == (binding is TypeBinding) && e.get_Parameter(definition) == null)
                    e.AddShared(definition);
            return true;
        }
    }

    public partial class Document
    {
        BindingMap parameterBindings;
        public BindingMap ParameterBindings => parameterBindings ?? (parameterBindings = new BindingMap(this));
    }
}
