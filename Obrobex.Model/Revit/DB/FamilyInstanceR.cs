/*
 * Builds family instances in a family document from ElementXml records. Create drops a point-based
 * instance at a stored point. CreateOnSurface hosts the instance on a planar face of the record's
 * parent element and orients it from the face's X vector, a stored HandOrientation or a stored
 * rotation. It then shifts the placed instance by PositionOffset along the instance's own hand and
 * facing directions. Both methods return null when the symbol lookup finds nothing, and only the
 * first lookup result is used.
 */
#region Using Directives

#region .NET

using System.Linq;

#endregion .NET

#region Business


#endregion Business

#region ThirdParty

using Autodesk.Revit.DB;
using Zaltafen.Revit.DB;

#endregion ThirdParty

#endregion Using Directives

namespace Obrobex.Model.Revit.DB
{
    public class FamilyInstanceR
    {
        /// <summary>
        /// Places the first symbol matching the stored name at the stored location point, as
        /// non-structural, with no host face. With no matching symbol it returns null.
        /// </summary>
        public static FamilyInstance Create(Autodesk.Revit.UI.ExternalCommandData commandData, Autodesk.Revit.DB.Document familyDocument, ElementXml e)
        {
            string symbolName = e.GetStringProperty("Symbol");
            var symbols = familyDocument.GetOfClass(typeof(FamilySymbol), symbolName).ToList();
            if (symbols.Count == 0) return null;
            XYZ locationPoint = e.GetXyzPropertyR("LocationPoint", familyDocument);
            return familyDocument.FamilyCreate.NewFamilyInstance(locationPoint, symbols[0] as FamilySymbol, Autodesk.Revit.DB.Structure.StructuralType.NonStructural);
        }

        /// <summary>
        /// Unlike Create, this method needs a host face: the face comes from the parent element,
        /// chosen by GetNearest from the stored location point.
        /// </summary>
        public static Element CreateOnSurface(Autodesk.Revit.UI.ExternalCommandData commandData, Autodesk.Revit.DB.Document familyDocument, ElementXml e)
        {
            string symbolName = e.GetStringProperty("Symbol");
            var symbolList = familyDocument.GetOfClass(typeof(FamilySymbol), symbolName).ToList();
            if (symbolList == null || symbolList.Count == 0) return null;
            XYZ locationPoint = e.GetXyzPropertyR("LocationPoint", familyDocument);
            PlanarFace face = (e.Parent as Element).GetNearest(locationPoint);
            IntersectionResult intersectionResult = face.Project(locationPoint);
            XYZ direction = face.XVector;
            XYZ handOrientation = e.GetXyzPropertyR("HandOrientation", familyDocument);
            // When HandOrientation yields null, the face's X vector stays as the placement
            // direction.
            if (handOrientation != null)
            {
                direction = handOrientation;
            }
            double rotation = e.GetDoubleProperty("Rotation");
            // Rotations of absolute value 1.0e-3 or less count as zero and leave the direction
            // unrotated. For example, 0.0005 is skipped.
            if (System.Math.Abs(rotation) > 1.0e-3)
            {
                // The direction is turned about the face normal, so it stays in the plane of the
                // face.
                direction = direction.RotateVector(face.FaceNormal, rotation);
            }
            FamilyInstance instance = familyDocument.FamilyCreate.NewFamilyInstance(face, locationPoint, direction, symbolList[0] as FamilySymbol);
            XYZ positionOffset = e.GetXyzPropertyR("PositionOffset", familyDocument);
            if (positionOffset != null)
            {
                // The document is regenerated before the instance's Location and orientations are
                // read, so they reflect the placement just made.
                familyDocument.Regenerate();
                XYZ newPoint = null;
                LocationPoint location = instance.Location as LocationPoint;
                if (System.Math.Abs(positionOffset.X) > 1.0e-3)
                {
                    familyDocument.Regenerate();
                    location = instance.Location as LocationPoint;
                    // The move vector is newPoint minus the current point, which is just the
                    // normalized hand direction times X. For example, with X = 2 and hand
                    // direction (1,0,0), the instance moves by (2,0,0).
                    newPoint = location.Point + instance.HandOrientation.Normalize() * positionOffset.X;
                    ElementTransformUtils.MoveElement(familyDocument, instance.Id, newPoint - location.Point);
                    familyDocument.Regenerate();
                }
                // Location is read again here, so the Y shift starts from wherever the X shift
                // left the instance. The shift follows FacingOrientation and uses the same 1.0e-3
                // cutoff.
                if (System.Math.Abs(positionOffset.Y) > 1.0e-3)
                {
                    familyDocument.Regenerate();
                    location = instance.Location as LocationPoint;
                    newPoint = location.Point + instance.FacingOrientation.Normalize() * positionOffset.Y;
                    ElementTransformUtils.MoveElement(familyDocument, instance.Id, newPoint - location.Point);
                    familyDocument.Regenerate();
                }
            }
            return instance;
        }
    }
}
