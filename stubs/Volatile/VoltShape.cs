// Stand-in for the Volatile physics library's shape base (no registry serves Volatile).
using System;

namespace Volatile
{
    /// <summary>
    /// A convex piece of a body. Queries take the body's position and angle, so the same shape
    /// answers for the present and for a past tick of its body.
    /// </summary>
    public abstract class VoltShape
    {
        public VoltBody Body { get; internal set; }

        /// <summary>
        /// Fixes the shape in its body's space once the body is placed.
        /// </summary>
        internal abstract void Attach(Vector2 bodyPosition, float bodyAngle);

        /// <summary>
        /// Casts a ray, or a circle of the given radius when radius is above zero, against the shape.
        /// A ray that starts inside the shape does not hit it; a circle that starts overlapping it
        /// hits at distance 0 with the normal pointing out of the shape toward the origin.
        /// </summary>
        internal abstract bool Cast(ref VoltRayCast ray, float radius, Vector2 bodyPosition, float bodyAngle,
            out float distance, out Vector2 normal);

        /// <summary>
        /// Overlap of this shape with another: the normal points from the other shape toward this
        /// one, and depth is how far this one must move along it to part.
        /// </summary>
        internal bool Contact(Vector2 position, float angle, VoltShape other, Vector2 otherPosition, float otherAngle,
            out Vector2 normal, out float depth)
        {
            var circle = this as VoltCircle;
            var otherCircle = other as VoltCircle;
            if (circle != null && otherCircle != null)
                return CircleCircle(circle.WorldCenter(position, angle), circle.Radius,
                    otherCircle.WorldCenter(otherPosition, otherAngle), otherCircle.Radius, out normal, out depth);
            if (circle != null)
                return CirclePolygon(circle.WorldCenter(position, angle), circle.Radius,
                    ((VoltPolygon) other).WorldVertices(otherPosition, otherAngle), out normal, out depth);
            var vertices = ((VoltPolygon) this).WorldVertices(position, angle);
            if (otherCircle != null)
            {
                var hit = CirclePolygon(otherCircle.WorldCenter(otherPosition, otherAngle), otherCircle.Radius,
                    vertices, out normal, out depth);
                normal = -normal;
                return hit;
            }
            return PolygonPolygon(vertices, ((VoltPolygon) other).WorldVertices(otherPosition, otherAngle),
                out normal, out depth);
        }

        internal static Vector2 Rotate(Vector2 v, float angle)
        {
            var cos = (float) Math.Cos(angle);
            var sin = (float) Math.Sin(angle);
            return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
        }

        /// <summary>
        /// Outward normal of the edge a→b of a counterclockwise polygon.
        /// </summary>
        internal static Vector2 EdgeNormal(Vector2 a, Vector2 b)
        {
            var e = b - a;
            return new Vector2(e.y, -e.x).normalized;
        }

        /// <summary>
        /// Ray from outside against a circle; false when the origin lies inside or the circle is missed.
        /// </summary>
        internal static bool RayCircle(ref VoltRayCast ray, Vector2 center, float radius, out float distance,
            out Vector2 normal)
        {
            distance = 0f;
            normal = Vector2.zero;
            var m = ray.origin - center;
            var c = m.sqrMagnitude - radius * radius;
            if (c <= 0f)
                return false;
            var b = Vector2.Dot(m, ray.direction);
            if (b > 0f)
                return false;
            var discriminant = b * b - c;
            if (discriminant < 0f)
                return false;
            var t = -b - (float) Math.Sqrt(discriminant);
            if (t < 0f || t > ray.distance)
                return false;
            distance = t;
            normal = (ray.PointAt(t) - center) / radius;
            return true;
        }

        internal static bool CircleCircle(Vector2 center, float radius, Vector2 otherCenter, float otherRadius,
            out Vector2 normal, out float depth)
        {
            var delta = center - otherCenter;
            var sum = radius + otherRadius;
            var distanceSq = delta.sqrMagnitude;
            normal = Vector2.zero;
            depth = 0f;
            if (distanceSq >= sum * sum)
                return false;
            var distance = (float) Math.Sqrt(distanceSq);
            normal = distance > 1e-6f ? delta / distance : new Vector2(1f, 0f);
            depth = sum - distance;
            return true;
        }

        /// <summary>
        /// Circle against a counterclockwise polygon; the normal points from the polygon toward the circle.
        /// </summary>
        internal static bool CirclePolygon(Vector2 center, float radius, Vector2[] vertices, out Vector2 normal,
            out float depth)
        {
            var count = vertices.Length;
            var maxSeparation = float.NegativeInfinity;
            var bestNormal = Vector2.zero;
            var closest = Vector2.zero;
            var closestSq = float.PositiveInfinity;
            for (var i = 0; i < count; ++i)
            {
                var a = vertices[i];
                var b = vertices[(i + 1) % count];
                var n = EdgeNormal(a, b);
                var separation = Vector2.Dot(center - a, n);
                if (separation > maxSeparation)
                {
                    maxSeparation = separation;
                    bestNormal = n;
                }
                var point = ClosestOnSegment(a, b, center);
                var sq = (center - point).sqrMagnitude;
                if (sq < closestSq)
                {
                    closestSq = sq;
                    closest = point;
                }
            }

            normal = Vector2.zero;
            depth = 0f;
            if (maxSeparation <= 0f)
            {
                normal = bestNormal;
                depth = radius - maxSeparation;
                return true;
            }
            if (closestSq >= radius * radius)
                return false;
            var distance = (float) Math.Sqrt(closestSq);
            normal = distance > 1e-6f ? (center - closest) / distance : bestNormal;
            depth = radius - distance;
            return true;
        }

        /// <summary>
        /// Separating axis test of two convex polygons; the normal points from other toward vertices.
        /// </summary>
        internal static bool PolygonPolygon(Vector2[] vertices, Vector2[] other, out Vector2 normal, out float depth)
        {
            normal = Vector2.zero;
            depth = float.PositiveInfinity;
            if (!MinOverlapAxis(vertices, vertices, other, ref normal, ref depth) ||
                !MinOverlapAxis(other, vertices, other, ref normal, ref depth))
            {
                depth = 0f;
                return false;
            }
            if (Vector2.Dot(Centroid(vertices) - Centroid(other), normal) < 0f)
                normal = -normal;
            return true;
        }

        private static bool MinOverlapAxis(Vector2[] axesOf, Vector2[] a, Vector2[] b, ref Vector2 normal,
            ref float depth)
        {
            for (var i = 0; i < axesOf.Length; ++i)
            {
                var axis = EdgeNormal(axesOf[i], axesOf[(i + 1) % axesOf.Length]);
                Project(a, axis, out var minA, out var maxA);
                Project(b, axis, out var minB, out var maxB);
                var overlap = Math.Min(maxA - minB, maxB - minA);
                if (overlap <= 0f)
                    return false;
                if (overlap < depth)
                {
                    depth = overlap;
                    normal = axis;
                }
            }
            return true;
        }

        private static void Project(Vector2[] vertices, Vector2 axis, out float min, out float max)
        {
            min = float.PositiveInfinity;
            max = float.NegativeInfinity;
            foreach (var v in vertices)
            {
                var p = Vector2.Dot(v, axis);
                if (p < min) min = p;
                if (p > max) max = p;
            }
        }

        private static Vector2 Centroid(Vector2[] vertices)
        {
            var sum = Vector2.zero;
            foreach (var v in vertices)
                sum += v;
            return sum / vertices.Length;
        }

        internal static Vector2 ClosestOnSegment(Vector2 a, Vector2 b, Vector2 p)
        {
            var e = b - a;
            var lengthSq = e.sqrMagnitude;
            if (lengthSq <= 0f)
                return a;
            var s = Mathf.Clamp(Vector2.Dot(p - a, e) / lengthSq, 0f, 1f);
            return a + e * s;
        }
    }
}
