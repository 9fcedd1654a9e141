// Stand-in of the host's Revit API (RevitAPI.dll): Autodesk.Revit.Creation, the factories of Document.Create and
// Document.FamilyCreate (family instances, model curves, extrusions, revolutions), and DB.Structure.StructuralType.
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType { NonStructural = 0, Beam = 1, Brace = 2, Column = 3, Footing = 4, UnknownFraming = 5 }
}

namespace Autodesk.Revit.Creation
{
    public abstract partial class ItemFactoryBase : APIObject
    {
        internal ItemFactoryBase(DB.Document document) { Owner = document; }
        internal DB.Document Owner { get; }

        /// <summary>
        /// The structural type is ignored in this stub, so every instance is placed alike, while
        /// Revit uses it to give the instance its structural usage.
        /// </summary>
        public FamilyInstance NewFamilyInstance(XYZ location, FamilySymbol symbol, StructuralType structuralType)
        {
            if (location == null) throw new Exceptions.ArgumentNullException("location");
            CheckSymbol(symbol);
            return Owner.AddNew(new FamilyInstance(symbol, Transform.CreateTranslation(location)));
        }

        /// <summary>Places the instance on the face at the location's projection, its hand along the reference direction laid in the face.</summary>
        public FamilyInstance NewFamilyInstance(Face face, XYZ location, XYZ referenceDirection, FamilySymbol symbol)
        {
            if (face == null) throw new Exceptions.ArgumentNullException("face");
            if (location == null) throw new Exceptions.ArgumentNullException("location");
            if (referenceDirection == null) throw new Exceptions.ArgumentNullException("referenceDirection");
            CheckSymbol(symbol);
            XYZ normal = face.ComputeNormal(new UV(0, 0)).Normalize();
            XYZ hand = referenceDirection - normal * referenceDirection.DotProduct(normal);
            if (hand.IsZeroLength()) throw new Exceptions.ArgumentException("The reference direction is perpendicular to the face.", "referenceDirection");
            hand = hand.Normalize();
            XYZ origin = face.Project(location)?.XYZPoint ?? location;
            Transform t = Transform.Identity;
            t.Origin = origin; t.BasisX = hand; t.BasisY = normal.CrossProduct(hand); t.BasisZ = normal;
            return Owner.AddNew(new FamilyInstance(symbol, t));
        }

        public ModelCurve NewModelCurve(Curve geometryCurve, SketchPlane sketchPlane)
        {
            Owner.CheckModifiable();
            if (geometryCurve == null) throw new Exceptions.ArgumentNullException("geometryCurve");
            if (sketchPlane == null) throw new Exceptions.ArgumentNullException("sketchPlane");
            CheckInPlane(geometryCurve, sketchPlane, "geometryCurve");
            ModelCurve curve = geometryCurve is Line ? new ModelLine() : geometryCurve is Arc ? new ModelArc() : new ModelCurve();
            curve.Category = Category.GetCategory(Owner, BuiltInCategory.OST_Lines);
            curve.SketchPlane = sketchPlane;
            curve.SetCurve(geometryCurve);
            return Owner.AddNew(curve);
        }

        void CheckSymbol(FamilySymbol symbol)
        {
            Owner.CheckModifiable();
            if (symbol == null) throw new Exceptions.ArgumentNullException("symbol");
            if (!Owner.Contains(symbol)) throw new Exceptions.ArgumentException("The symbol is not in this document.", "symbol");
            if (!symbol.IsActive) throw new Exceptions.ArgumentException("The symbol is not active.", "symbol");
        }

        internal static void CheckInPlane(Curve curve, SketchPlane sketchPlane, string paramName)
        {
            Plane plane = sketchPlane.GetPlane();
            if (!curve.Tessellate().All(plane.Contains)) throw new Exceptions.ArgumentException("The curve is not in the plane of the sketch plane.", paramName);
        }
    }

    /// <summary>Document.Create: creation in a project (and any) document.</summary>
    public partial class Document : ItemFactoryBase
    {
        internal Document(DB.Document document) : base(document) { }
    }

    /// <summary>Document.FamilyCreate: creation of forms in a family document.</summary>
    public partial class FamilyItemFactory : ItemFactoryBase
    {
        internal FamilyItemFactory(DB.Document document) : base(document) { }

        public Extrusion NewExtrusion(bool isSolid, CurveArrArray profile, SketchPlane sketchPlane, double end)
        {
            CheckForm(profile, sketchPlane);
            var extrusion = new Extrusion(profile, sketchPlane);
            extrusion.InitSolid(isSolid);
            extrusion.Category = Owner.OwnerFamily.FamilyCategory;
            extrusion.AddParameter(BuiltInParameter.EXTRUSION_START_PARAM, 0.0);
            extrusion.AddParameter(BuiltInParameter.EXTRUSION_END_PARAM, end);
            return Owner.AddNew(extrusion);
        }

        public Revolution NewRevolution(bool isSolid, CurveArrArray profile, SketchPlane sketchPlane, Line axis, double startAngle, double endAngle)
        {
            CheckForm(profile, sketchPlane);
            if (axis == null) throw new Exceptions.ArgumentNullException("axis");
            CheckInPlane(axis, sketchPlane, "axis");
            var revolution = new Revolution(profile, sketchPlane, axis);
            revolution.InitSolid(isSolid);
            revolution.Category = Owner.OwnerFamily.FamilyCategory;
            revolution.AddParameter(BuiltInParameter.REVOLUTION_START_ANGLE, startAngle);
            revolution.AddParameter(BuiltInParameter.REVOLUTION_END_ANGLE, endAngle);
            return Owner.AddNew(revolution);
        }

        void CheckForm(CurveArrArray profile, SketchPlane sketchPlane)
        {
            Owner.CheckModifiable();
            if (profile == null) throw new Exceptions.ArgumentNullException("profile");
            if (sketchPlane == null) throw new Exceptions.ArgumentNullException("sketchPlane");
            if (profile.IsEmpty) throw new Exceptions.ArgumentException("The profile is empty.", "profile");
            foreach (CurveArray loop in profile)
                foreach (Curve c in loop) CheckInPlane(c, sketchPlane, "profile");
        }
    }
}
