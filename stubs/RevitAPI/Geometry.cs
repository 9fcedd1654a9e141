// Stand-in of the host's Revit API (RevitAPI.dll): geometry. XYZ, UV, Transform, Plane, curves (Line, Arc),
// curve arrays, faces and solids. Real vector math; internal lengths are feet, angles radians.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class XYZ
    {
        internal const double Tolerance = 1e-9;
        internal const double ShortCurveTolerance = 0.00256; // feet, as Application.ShortCurveTolerance

        public XYZ() { }
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }
        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double this[int idx] => idx == 0 ? X : idx == 1 ? Y : idx == 2 ? Z : throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("idx");

        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public XYZ Add(XYZ source) => new XYZ(X + source.X, Y + source.Y, Z + source.Z);
        public XYZ Subtract(XYZ source) => new XYZ(X - source.X, Y - source.Y, Z - source.Z);
        public XYZ Multiply(double value) => new XYZ(X * value, Y * value, Z * value);
        public XYZ Divide(double value)
        {
            if (Math.Abs(value) < double.Epsilon) throw new Autodesk.Revit.Exceptions.ArgumentException("value is zero.", "value");
            return new XYZ(X / value, Y / value, Z / value);
        }
        public XYZ Negate() => new XYZ(-X, -Y, -Z);
        public double DotProduct(XYZ source) => X * source.X + Y * source.Y + Z * source.Z;
        public XYZ CrossProduct(XYZ source) => new XYZ(Y * source.Z - Z * source.Y, Z * source.X - X * source.Z, X * source.Y - Y * source.X);
        public double TripleProduct(XYZ middle, XYZ right) => DotProduct(middle.CrossProduct(right));
        public double GetLength() => Math.Sqrt(X * X + Y * Y + Z * Z);
        public double DistanceTo(XYZ source) => Subtract(source).GetLength();
        public bool IsZeroLength() => GetLength() < Tolerance;
        public bool IsUnitLength() => Math.Abs(GetLength() - 1) < Tolerance;
        public XYZ Normalize()
        {
            double l = GetLength();
            return l < Tolerance ? new XYZ(X, Y, Z) : new XYZ(X / l, Y / l, Z / l);
        }
        public double AngleTo(XYZ source)
        {
            double d = Normalize().DotProduct(source.Normalize());
            return Math.Acos(Math.Max(-1, Math.Min(1, d)));
        }
        public double AngleOnPlaneTo(XYZ right, XYZ normal)
        {
            double a = Math.Atan2(normal.Normalize().DotProduct(CrossProduct(right)), DotProduct(right));
            return a < 0 ? a + 2 * Math.PI : a;
        }
        public bool IsAlmostEqualTo(XYZ source) => IsAlmostEqualTo(source, 1e-9);
        public bool IsAlmostEqualTo(XYZ source, double tolerance) => DistanceTo(source) <= tolerance * Math.Max(1, Math.Max(GetLength(), source.GetLength()));

        public static XYZ operator +(XYZ a, XYZ b) => a.Add(b);
        public static XYZ operator -(XYZ a, XYZ b) => a.Subtract(b);
        public static XYZ operator -(XYZ a) => a.Negate();
        public static XYZ operator *(XYZ a, double v) => a.Multiply(v);
        public static XYZ operator *(double v, XYZ a) => a.Multiply(v);
        public static XYZ operator /(XYZ a, double v) => a.Divide(v);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.000000000}, {1:0.000000000}, {2:0.000000000})", X, Y, Z);
    }

    public partial class UV
    {
        public UV() { }
        public UV(double u, double v) { U = u; V = v; }
        public double U { get; }
        public double V { get; }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0}, {1})", U, V);
    }

    public partial class APIObject : IDisposable
    {
        public virtual bool IsReadOnly => false;
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
    }

    public partial class Transform : APIObject
    {
        public Transform(Transform source) { Origin = source.Origin; BasisX = source.BasisX; BasisY = source.BasisY; BasisZ = source.BasisZ; }
        Transform() { }
        public XYZ Origin { get; set; } = XYZ.Zero;
        public XYZ BasisX { get; set; } = XYZ.BasisX;
        public XYZ BasisY { get; set; } = XYZ.BasisY;
        public XYZ BasisZ { get; set; } = XYZ.BasisZ;
        public static Transform Identity => new Transform();
        public bool IsIdentity => Origin.IsZeroLength() && BasisX.IsAlmostEqualTo(XYZ.BasisX) && BasisY.IsAlmostEqualTo(XYZ.BasisY) && BasisZ.IsAlmostEqualTo(XYZ.BasisZ);
        public static Transform CreateTranslation(XYZ vector) => new Transform { Origin = vector };
        public static Transform CreateRotation(XYZ axis, double angle) => CreateRotationAtPoint(axis, angle, XYZ.Zero);
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ a = axis.Normalize();
            XYZ R(XYZ v) => v * Math.Cos(angle) + a.CrossProduct(v) * Math.Sin(angle) + a * (a.DotProduct(v) * (1 - Math.Cos(angle)));
            var t = new Transform { BasisX = R(XYZ.BasisX), BasisY = R(XYZ.BasisY), BasisZ = R(XYZ.BasisZ) };
            t.Origin = origin - t.OfVector(origin);
            return t;
        }
        public XYZ OfVector(XYZ v) => BasisX * v.X + BasisY * v.Y + BasisZ * v.Z;
        public XYZ OfPoint(XYZ p) => Origin + OfVector(p);
        public Transform Multiply(Transform right) => new Transform { Origin = OfPoint(right.Origin), BasisX = OfVector(right.BasisX), BasisY = OfVector(right.BasisY), BasisZ = OfVector(right.BasisZ) };
        public static Transform operator *(Transform left, Transform right) => left.Multiply(right);
        public Transform Inverse
        {
            get
            {
                // orthonormal bases (rotations, translations): the inverse is the transpose
                var t = new Transform
                {
                    BasisX = new XYZ(BasisX.X, BasisY.X, BasisZ.X),
                    BasisY = new XYZ(BasisX.Y, BasisY.Y, BasisZ.Y),
                    BasisZ = new XYZ(BasisX.Z, BasisY.Z, BasisZ.Z),
                };
                // Revit's Transform.Inverse inverts any invertible transform, while this transpose
                // only undoes rotations, mirrors and translations, so a transform with scaled
                // bases gets a wrong inverse here.
                t.Origin = t.OfVector(Origin).Negate();
                return t;
            }
        }
    }

    public partial class GeometryObject : APIObject
    {
        public ElementId GraphicsStyleId => ElementId.InvalidElementId;
        /// <summary>
        /// Revit gives each geometry object an integer id that tells it apart within its geometry
        /// element; this stub always returns 0, and GraphicsStyleId above is always
        /// InvalidElementId.
        /// </summary>
        public virtual int Id => 0;
    }

    public partial class Plane : Surface
    {
        Plane(XYZ origin, XYZ xVec, XYZ yVec, XYZ normal) { Origin = origin; XVec = xVec; YVec = yVec; Normal = normal; }
        public XYZ Origin { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }
        public XYZ Normal { get; }

        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            if (normal == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("normal");
            if (origin == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("origin");
            if (normal.IsZeroLength()) throw new Autodesk.Revit.Exceptions.ArgumentException("normal has zero length.", "normal");
            XYZ n = normal.Normalize();
            XYZ helper = Math.Abs(n.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX;
            XYZ x = helper.CrossProduct(n).Normalize();
            if (Math.Abs(n.Z) >= 0.9) x = n.CrossProduct(XYZ.BasisX).CrossProduct(n).Normalize();
            return new Plane(origin, x, n.CrossProduct(x), n);
        }
        public static Plane CreateByOriginAndBasis(XYZ origin, XYZ basisX, XYZ basisY)
        {
            XYZ x = basisX.Normalize(), y = basisY.Normalize();
            if (Math.Abs(x.DotProduct(y)) > 1e-6) throw new Autodesk.Revit.Exceptions.ArgumentException("basisX and basisY are not orthogonal.", "basisY");
            return new Plane(origin, x, y, x.CrossProduct(y));
        }
        public static Plane CreateByThreePoints(XYZ point1, XYZ point2, XYZ point3)
        {
            XYZ n = (point2 - point1).CrossProduct(point3 - point1);
            if (n.IsZeroLength()) throw new Autodesk.Revit.Exceptions.ArgumentException("The points are collinear.", "point3");
            XYZ x = (point2 - point1).Normalize();
            n = n.Normalize();
            return new Plane(point1, x, n.CrossProduct(x), n);
        }
        public void Project(XYZ point, out UV uv, out double distance)
        {
            XYZ d = point - Origin;
            uv = new UV(d.DotProduct(XVec), d.DotProduct(YVec));
            distance = Math.Abs(d.DotProduct(Normal));
        }
        /// <summary>Signed distance from the plane along its normal (not Revit API: stand-in helper).</summary>
        internal double SignedDistance(XYZ point) => (point - Origin).DotProduct(Normal);
        public bool Contains(XYZ point) => Math.Abs(SignedDistance(point)) < 1e-6;
    }

    public partial class Surface : APIObject { }

    public abstract partial class Curve : GeometryObject
    {
        public bool IsBound { get; protected set; } = true;
        public abstract XYZ GetEndPoint(int index);
        public abstract double GetEndParameter(int index);
        public abstract double Length { get; }
        public abstract XYZ Evaluate(double parameter, bool normalized);
        public abstract Curve CreateTransformed(Transform transform);
        public abstract IList<XYZ> Tessellate();
        public abstract Curve Clone();
        public Curve CreateReversed()
        {
            var pts = Tessellate().Reverse().ToList();
            if (this is Line) return Line.CreateBound(GetEndPoint(1), GetEndPoint(0));
            return Arc.Create(GetEndPoint(1), GetEndPoint(0), Evaluate(0.5, true));
        }
        public Reference Reference { get; internal set; }
        /// <summary>Closest point on the curve (by parameter search on a fine tessellation for arcs).</summary>
        public virtual XYZ Project(XYZ point, out double distance)
        {
            // Revit projects onto the true curve, while this finds the nearest point on the chords
            // between tessellation points, so for an arc the point can lie slightly inside the arc
            // and the distance can differ a little.
            var pts = Tessellate();
            XYZ best = pts[0]; double bd = double.MaxValue;
            for (int i = 0; i + 1 < pts.Count; i++)
            {
                XYZ a = pts[i], d = pts[i + 1] - a;
                double t = d.IsZeroLength() ? 0 : Math.Max(0, Math.Min(1, (point - a).DotProduct(d) / d.DotProduct(d)));
                XYZ q = a + d * t; double dist = q.DistanceTo(point);
                if (dist < bd) { bd = dist; best = q; }
            }
            distance = bd;
            return best;
        }
        public IntersectionResult Project(XYZ point)
        {
            XYZ q = Project(point, out double d);
            // In Revit the result of Curve.Project also carries the curve parameter of the
            // projected point; here Parameter stays at its default of 0.
            return new IntersectionResult(q, d, null);
        }
        public double Distance(XYZ point) { Project(point, out double d); return d; }
    }

    public partial class Line : Curve
    {
        XYZ p0, p1;
        Line() { }
        public static Line CreateBound(XYZ endpoint1, XYZ endpoint2)
        {
            if (endpoint1 == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("endpoint1");
            if (endpoint2 == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("endpoint2");
            if (endpoint1.DistanceTo(endpoint2) < XYZ.ShortCurveTolerance)
                throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("Curve length is too small for Revit's tolerance (as identified by Application.ShortCurveTolerance).");
            return new Line { p0 = endpoint1, p1 = endpoint2 };
        }
        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line { p0 = origin, p1 = origin + direction.Normalize(), IsBound = false };
        public XYZ Origin => p0;
        public XYZ Direction => (p1 - p0).Normalize();
        public override XYZ GetEndPoint(int index)
        {
            if (!IsBound) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The curve is unbound.");
            if (index == 0) return p0;
            if (index == 1) return p1;
            throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("index");
        }
        public override double GetEndParameter(int index) => index == 0 ? 0 : index == 1 ? Length : throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("index");
        public override double Length => IsBound ? p0.DistanceTo(p1) : double.PositiveInfinity;
        public override XYZ Evaluate(double parameter, bool normalized) => normalized ? p0 + (p1 - p0) * parameter : p0 + Direction * parameter;
        public override Curve CreateTransformed(Transform t) => IsBound ? CreateBound(t.OfPoint(p0), t.OfPoint(p1)) : CreateUnbound(t.OfPoint(p0), t.OfVector(Direction));
        public override IList<XYZ> Tessellate() => new List<XYZ> { p0, p1 };
        public override Curve Clone() => new Line { p0 = p0, p1 = p1, IsBound = IsBound };
        public override XYZ Project(XYZ point, out double distance)
        {
            XYZ d = p1 - p0;
            double t = (point - p0).DotProduct(d) / d.DotProduct(d);
            if (IsBound) t = Math.Max(0, Math.Min(1, t));
            XYZ q = p0 + d * t;
            distance = q.DistanceTo(point);
            return q;
        }
    }

    public partial class Arc : Curve
    {
        double a0, a1;
        Arc() { }
        public XYZ Center { get; private set; }
        public double Radius { get; private set; }
        public XYZ XDirection { get; private set; }
        public XYZ YDirection { get; private set; }
        public XYZ Normal => XDirection.CrossProduct(YDirection);

        public static Arc Create(Plane plane, double radius, double startAngle, double endAngle)
        {
            if (plane == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("plane");
            return Create(plane.Origin, radius, startAngle, endAngle, plane.XVec, plane.YVec);
        }
        public static Arc Create(XYZ center, double radius, double startAngle, double endAngle, XYZ xAxis, XYZ yAxis)
        {
            if (radius <= 0) throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("radius", "The radius must be positive.");
            if (endAngle <= startAngle) throw new Autodesk.Revit.Exceptions.ArgumentException("endAngle must be greater than startAngle.", "endAngle");
            if (radius * (endAngle - startAngle) < XYZ.ShortCurveTolerance)
                throw new Autodesk.Revit.Exceptions.ArgumentsInconsistentException("Curve length is too small for Revit's tolerance.");
            var arc = new Arc { Center = center, Radius = radius, XDirection = xAxis.Normalize(), YDirection = yAxis.Normalize(), a0 = startAngle, a1 = endAngle };
            arc.IsBound = endAngle - startAngle < 2 * Math.PI - 1e-9;
            return arc;
        }
        public static Arc Create(XYZ end0, XYZ end1, XYZ pointOnArc)
        {
            // circle through three points
            XYZ a = end0 - pointOnArc, b = end1 - pointOnArc;
            XYZ axb = a.CrossProduct(b);
            double den = 2 * axb.DotProduct(axb);
            if (den < 1e-18) throw new Autodesk.Revit.Exceptions.ArgumentException("The points are collinear.", "pointOnArc");
            XYZ center = pointOnArc + (b * a.DotProduct(a) - a * b.DotProduct(b)).CrossProduct(axb) / den;
            double r = center.DistanceTo(end0);
            XYZ n = (end0 - center).CrossProduct(pointOnArc - center).Normalize();
            if (n.IsZeroLength()) n = (pointOnArc - center).CrossProduct(end1 - center).Normalize();
            XYZ x = (end0 - center).Normalize();
            XYZ y = n.CrossProduct(x);
            double Angle(XYZ p) { double t = Math.Atan2((p - center).DotProduct(y), (p - center).DotProduct(x)); return t < 0 ? t + 2 * Math.PI : t; }
            double mid = Angle(pointOnArc), end = Angle(end1);
            if (mid > end) { n = n.Negate(); y = y.Negate(); end = Angle(end1); }
            return Create(center, r, 0, end, x, y);
        }
        XYZ At(double angle) => Center + XDirection * (Radius * Math.Cos(angle)) + YDirection * (Radius * Math.Sin(angle));
        public override XYZ GetEndPoint(int index)
        {
            if (!IsBound) throw new Autodesk.Revit.Exceptions.InvalidOperationException("The curve is unbound.");
            return index == 0 ? At(a0) : index == 1 ? At(a1) : throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("index");
        }
        public override double GetEndParameter(int index) => index == 0 ? a0 : index == 1 ? a1 : throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException("index");
        public override double Length => Radius * (a1 - a0);
        public override XYZ Evaluate(double parameter, bool normalized) => At(normalized ? a0 + (a1 - a0) * parameter : parameter);
        public override Curve CreateTransformed(Transform t) => new Arc { Center = t.OfPoint(Center), Radius = Radius, XDirection = t.OfVector(XDirection), YDirection = t.OfVector(YDirection), a0 = a0, a1 = a1, IsBound = IsBound };
        public override IList<XYZ> Tessellate()
        {
            // The arc is split into fixed 5-degree steps with at least eight segments; a half
            // circle gives 36 segments and 37 points. Revit picks its own point count for
            // tessellation.
            int n = Math.Max(8, (int)Math.Ceiling((a1 - a0) / (Math.PI / 36)));
            var pts = new List<XYZ>();
            for (int i = 0; i <= n; i++) pts.Add(At(a0 + (a1 - a0) * i / n));
            return pts;
        }
        public override Curve Clone() => CreateTransformed(Transform.Identity);
    }

    public partial class CurveArray : APIObject, IEnumerable
    {
        readonly List<Curve> items = new List<Curve>();
        public CurveArray() { }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public void Append(Curve item) => items.Add(item ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("item"));
        public void Insert(Curve item, int index) => items.Insert(index, item);
        public void Clear() => items.Clear();
        public Curve get_Item(int index) => items[index];
        public void set_Item(int index, Curve value) => items[index] = value;
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        public CurveArrayIterator ForwardIterator() => new CurveArrayIterator(items);
    }

    public partial class CurveArrayIterator : IEnumerator
    {
        readonly IEnumerator e;
        internal CurveArrayIterator(IEnumerable items) { e = items.GetEnumerator(); }
        public object Current => e.Current;
        public bool MoveNext() => e.MoveNext();
        public void Reset() => e.Reset();
    }

    public partial class CurveArrArray : APIObject, IEnumerable
    {
        readonly List<CurveArray> items = new List<CurveArray>();
        public CurveArrArray() { }
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public void Append(CurveArray item) => items.Add(item ?? throw new Autodesk.Revit.Exceptions.ArgumentNullException("item"));
        public void Insert(CurveArray item, int index) => items.Insert(index, item);
        public void Clear() => items.Clear();
        public CurveArray get_Item(int index) => items[index];
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        public CurveArrayIterator ForwardIterator() => new CurveArrayIterator(items);
    }

    public partial class CurveLoop : IEnumerable<Curve>
    {
        readonly List<Curve> items = new List<Curve>();
        /// <summary>
        /// Revit's CurveLoop.Append throws when the new curve does not start where the previous one
        /// ends; this stub appends any curve without checking.
        /// </summary>
        public void Append(Curve curve) => items.Add(curve);
        public int NumberOfCurves() => items.Count;
        public bool IsOpen() => items.Count == 0 || !items[0].GetEndPoint(0).IsAlmostEqualTo(items[items.Count - 1].GetEndPoint(1), 1e-6);
        public IEnumerator<Curve> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
    }

    public enum SetComparisonResult { LeftEmpty = 1, RightEmpty = 2, BothEmpty = 3, Disjoint = 4, Overlap = 8, Subset = 16, Superset = 32, Equal = 64 }

    public partial class IntersectionResult : APIObject
    {
        public IntersectionResult() { }
        internal IntersectionResult(XYZ point, double distance, UV uv) { XYZPoint = point; Distance = distance; UVPoint = uv; }
        public XYZ XYZPoint { get; set; }
        public double Distance { get; set; }
        public UV UVPoint { get; set; }
        public double Parameter { get; set; }
    }

    public enum ElementReferenceType { REFERENCE_TYPE_NONE = 0, REFERENCE_TYPE_LINEAR = 1, REFERENCE_TYPE_SURFACE = 2, REFERENCE_TYPE_FOREIGN = 3, REFERENCE_TYPE_INSTANCE = 4, REFERENCE_TYPE_CUT_EDGE = 5, REFERENCE_TYPE_MESH = 6 }

    /// <summary>A reference to an element, or to one face/edge of its geometry.</summary>
    public partial class Reference : APIObject
    {
        public Reference(Element element)
        {
            if (element == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException("element");
            ElementId = element.Id; ElementReferenceType = ElementReferenceType.REFERENCE_TYPE_NONE; UniqueId = element.UniqueId;
        }
        internal Reference(Element element, ElementReferenceType type, int index, GeometryObject target) : this(element)
        {
            ElementReferenceType = type; Index = index; Target = target;
        }
        public ElementId ElementId { get; }
        /// <summary>
        /// Revit gives the element id inside a linked document for references into links; this stub
        /// always returns InvalidElementId.
        /// </summary>
        public ElementId LinkedElementId => ElementId.InvalidElementId;
        public ElementReferenceType ElementReferenceType { get; }
        public XYZ GlobalPoint { get; set; }
        public UV UVPoint { get; set; }
        internal string UniqueId { get; }
        internal int Index { get; }
        /// <summary>The face or edge referred to (stand-in plumbing).</summary>
        internal GeometryObject Target { get; }
        public string ConvertToStableRepresentation(Document document) => UniqueId + (ElementReferenceType == ElementReferenceType.REFERENCE_TYPE_SURFACE ? ":" + Index + ":SURFACE" : ElementReferenceType == ElementReferenceType.REFERENCE_TYPE_LINEAR ? ":" + Index + ":LINEAR" : "");
        public static Reference ParseFromStableRepresentation(Document document, string representation)
        {
            string[] parts = representation.Split(':');
            Element e = document.GetElement(parts[0]) ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The representation does not refer to an element of the document.", "representation");
            if (parts.Length < 3) return new Reference(e);
            int idx = int.Parse(parts[1], CultureInfo.InvariantCulture);
            if (parts[2] == "SURFACE") return e.FaceAt(idx)?.Reference ?? throw new Autodesk.Revit.Exceptions.ArgumentException("No such face.", "representation");
            return new Reference(e, ElementReferenceType.REFERENCE_TYPE_LINEAR, idx, null);
        }
    }

    public abstract partial class Face : GeometryObject
    {
        public Reference Reference { get; internal set; }
        public abstract double Area { get; }
        public abstract IntersectionResult Project(XYZ point);
        public abstract XYZ ComputeNormal(UV point);
        public EdgeArrayArray EdgeLoops { get; internal set; } = new EdgeArrayArray();
        /// <summary>
        /// Revit reports these per face from its geometry; this stub always gives false and
        /// InvalidElementId.
        /// </summary>
        public bool IsTwoSided => false;
        public ElementId MaterialElementId => ElementId.InvalidElementId;
        public abstract IList<CurveLoop> GetEdgesAsCurveLoops();
    }

    /// <summary>A flat face bounded by a polygon (outer loop, counterclockwise about FaceNormal).</summary>
    public partial class PlanarFace : Face
    {
        readonly List<XYZ> loop;
        internal PlanarFace(XYZ origin, XYZ normal, XYZ xVector, IList<XYZ> boundary)
        {
            Origin = origin; FaceNormal = normal.Normalize(); XVector = xVector.Normalize(); YVector = FaceNormal.CrossProduct(XVector);
            loop = new List<XYZ>(boundary);
            var edges = new EdgeArray();
            for (int i = 0; i < loop.Count; i++)
            {
                XYZ a = loop[i], b = loop[(i + 1) % loop.Count];
                if (a.DistanceTo(b) > 1e-9) edges.Append(new Edge(Line.CreateBound(a, b)));
            }
            EdgeLoops = new EdgeArrayArray();
            EdgeLoops.Append(edges);
        }
        public XYZ Origin { get; }
        public XYZ FaceNormal { get; }
        public XYZ XVector { get; }
        public XYZ YVector { get; }
        public override XYZ ComputeNormal(UV point) => FaceNormal;
        public XYZ Evaluate(UV point) => Origin + XVector * point.U + YVector * point.V;
        UV ToUV(XYZ p) => new UV((p - Origin).DotProduct(XVector), (p - Origin).DotProduct(YVector));
        public override double Area
        {
            get
            {
                double a = 0;
                for (int i = 0; i < loop.Count; i++) { UV p = ToUV(loop[i]), q = ToUV(loop[(i + 1) % loop.Count]); a += p.U * q.V - q.U * p.V; }
                return Math.Abs(a) / 2;
            }
        }
        public bool IsInside(UV point)
        {
            bool inside = false;
            for (int i = 0, j = loop.Count - 1; i < loop.Count; j = i++)
            {
                UV a = ToUV(loop[i]), b = ToUV(loop[j]);
                if (OnSegment(point, a, b)) return true;
                if ((a.V > point.V) != (b.V > point.V) && point.U < (b.U - a.U) * (point.V - a.V) / (b.V - a.V) + a.U) inside = !inside;
            }
            return inside;
        }
        static bool OnSegment(UV p, UV a, UV b)
        {
            double cross = (b.U - a.U) * (p.V - a.V) - (b.V - a.V) * (p.U - a.U);
            if (Math.Abs(cross) > 1e-9) return false;
            return p.U >= Math.Min(a.U, b.U) - 1e-9 && p.U <= Math.Max(a.U, b.U) + 1e-9 && p.V >= Math.Min(a.V, b.V) - 1e-9 && p.V <= Math.Max(a.V, b.V) + 1e-9;
        }
        /// <summary>Projects the point on the face; null when the projection falls outside the face.</summary>
        public override IntersectionResult Project(XYZ point)
        {
            UV uv = ToUV(point);
            if (!IsInside(uv)) return null;
            XYZ q = Evaluate(uv);
            return new IntersectionResult(q, q.DistanceTo(point), uv);
        }
        public override IList<CurveLoop> GetEdgesAsCurveLoops()
        {
            var cl = new CurveLoop();
            foreach (Edge e in EdgeLoops.get_Item(0)) cl.Append(e.AsCurve());
            return new List<CurveLoop> { cl };
        }
    }

    public partial class Edge : GeometryObject
    {
        readonly Curve curve;
        internal Edge(Curve curve) { this.curve = curve; }
        public Curve AsCurve() => curve;
        public IList<XYZ> Tessellate() => curve.Tessellate();
        public double ApproximateLength => curve.Length;
        public Reference Reference { get; internal set; }
        public XYZ Evaluate(double param) => curve.Evaluate(param, true);
    }

    public partial class EdgeArray : APIObject, IEnumerable
    {
        readonly List<Edge> items = new List<Edge>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public void Append(Edge item) => items.Add(item);
        public Edge get_Item(int index) => items[index];
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class EdgeArrayArray : APIObject, IEnumerable
    {
        readonly List<EdgeArray> items = new List<EdgeArray>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public void Append(EdgeArray item) => items.Add(item);
        public EdgeArray get_Item(int index) => items[index];
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class FaceArray : APIObject, IEnumerable
    {
        readonly List<Face> items = new List<Face>();
        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;
        public void Append(Face item) => items.Add(item);
        public Face get_Item(int index) => items[index];
        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    public partial class Solid : GeometryObject
    {
        internal Solid() { }
        public FaceArray Faces { get; } = new FaceArray();
        public EdgeArray Edges
        {
            get
            {
                var ea = new EdgeArray();
                // Revit's Solid.Edges lists each edge once, but here every face brings its own
                // Edge objects, so an edge shared by two faces appears twice.
                foreach (Face f in Faces) foreach (EdgeArray l in f.EdgeLoops) foreach (Edge e in l) ea.Append(e);
                return ea;
            }
        }
        public double SurfaceArea { get { double a = 0; foreach (Face f in Faces) a += f.Area; return a; } }
        /// <summary>Volume of the closed polyhedron (divergence theorem over planar faces).</summary>
        public double Volume
        {
            get
            {
                double v = 0;
                foreach (Face f in Faces)
                    if (f is PlanarFace pf) v += pf.Area * pf.Origin.DotProduct(pf.FaceNormal) / 3;
                return Math.Abs(v);
            }
        }
    }

    public partial class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        readonly List<GeometryObject> items;
        internal GeometryElement(IEnumerable<GeometryObject> items) { this.items = new List<GeometryObject>(items); }
        public IEnumerator<GeometryObject> GetEnumerator() => items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();
        /// <summary>
        /// Revit returns a copy of the geometry moved by the transform; this stub ignores the
        /// transform and returns the same element.
        /// </summary>
        public GeometryElement GetTransformed(Transform transform) => this;
    }

    public enum ViewDetailLevel { Undefined = 0, Coarse = 1, Medium = 2, Fine = 3 }

    public partial class Options : APIObject
    {
        public bool ComputeReferences { get; set; }
        public bool IncludeNonVisibleObjects { get; set; }
        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;
    }

    public partial class BoundingBoxXYZ : APIObject
    {
        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;
        public Transform Transform { get; set; } = Transform.Identity;
        public bool Enabled { get; set; } = true;
    }
}
