using System;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Zaltafen.Revit.DB
{
    public static class PlaneZaltafen
    {
        public static Plane NewPlane(Application application, XYZ normal, XYZ origin) => Plane.CreateByNormalAndOrigin(normal, origin);
    }

    public static class FaceZaltafen
    {
        /// <summary>The planar face of the element's solids nearest to the point; null when it has none.</summary>
        public static PlanarFace GetNearest(this Element element, XYZ point)
        {
            PlanarFace nearest = null;
            double nearestDistance = double.MaxValue;
            foreach (GeometryObject geometryObject in element.get_Geometry(new Options { ComputeReferences = true }))
            {
                if (!(geometryObject is Solid solid)) continue;
                foreach (Face f in solid.Faces)
                {
                    if (!(f is PlanarFace face)) continue;
                    // a point whose projection misses the face counts by its distance to the face's plane plus a margin
                    IntersectionResult projection = face.Project(point);
                    double distance = projection != null ? projection.Distance : Math.Abs((point - face.Origin).DotProduct(face.FaceNormal)) + 1e6;
                    if (distance < nearestDistance) { nearestDistance = distance; nearest = face; }
                }
            }
            return nearest;
        }
    }

    public static class XYZZaltafen
    {
        /// <summary>The vector turned about the axis by an angle in degrees.</summary>
        public static XYZ RotateVector(this XYZ vector, XYZ axis, double angleDegrees) => Transform.CreateRotation(axis, angleDegrees * Math.PI / 180).OfVector(vector);
    }
}
