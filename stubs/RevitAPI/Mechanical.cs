// Stand-in of the host's Revit API (RevitAPI.dll): MEP curves and systems, and Autodesk.Revit.DB.Mechanical
// (ducts, duct types, mechanical systems and their system type).
// Members marked "stand-in plumbing" are not Revit API: they let a host example fill a document.
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.Revit.DB
{
    public partial class MEPCurve : Element
    {
        /// <summary>The system the curve belongs to; settable as stand-in plumbing (Revit sets it when the curve joins a system).</summary>
        public MEPSystem MEPSystem { get; set; }
    }

    public partial class MEPCurveType : ElementType { }

    public partial class MEPSystem : Element { }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public enum DuctSystemType { UndefinedSystemType = 0, SupplyAir = 1, ReturnAir = 2, ExhaustAir = 3, OtherAir = 4 }

    public partial class Duct : MEPCurve
    {
        /// <summary>Stand-in plumbing (not Revit API): a duct of a type.</summary>
        public Duct(DuctType ductType) { Category = Category.GetCategory(null, BuiltInCategory.OST_DuctCurves); DuctType = ductType; }
        public DuctType DuctType { get; set; }
        public override ElementId GetTypeId() => DuctType?.Id ?? ElementId.InvalidElementId;
    }

    public partial class DuctType : MEPCurveType
    {
        /// <summary>Stand-in plumbing (not Revit API).</summary>
        public DuctType() { Category = Category.GetCategory(null, BuiltInCategory.OST_DuctCurves); }
    }

    public partial class MechanicalSystem : MEPSystem
    {
        /// <summary>Stand-in plumbing (not Revit API): a duct system of a system type.</summary>
        public MechanicalSystem(DuctSystemType systemType) { Category = Category.GetCategory(null, BuiltInCategory.OST_DuctSystem); SystemType = systemType; }
        /// <summary>Settable as stand-in plumbing (Revit takes it from the system's type).</summary>
        public DuctSystemType SystemType { get; set; }

        /// <summary>The ducts of the system (the stand-in's network holds ducts only).</summary>
        public ElementSet DuctNetwork
        {
            get
            {
                var network = new ElementSet();
                foreach (Element e in Document.Elements)
                    if (e is MEPCurve curve && curve.MEPSystem == this) network.Insert(e);
                return network;
            }
        }
    }
}
