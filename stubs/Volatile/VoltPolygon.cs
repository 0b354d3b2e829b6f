// Stand-in for the Volatile physics library's convex polygon shape (no registry serves Volatile).
namespace Volatile
{
    public sealed class VoltPolygon : VoltShape
    {
        private readonly Vector2[] _bodyVertices;
        private readonly Vector2[] _worldVertices;

        /// <summary>
        /// Vertices of a convex polygon in body space, in either winding; kept counterclockwise.
        /// </summary>
        internal VoltPolygon(Vector2[] bodyVertices)
        {
            var count = bodyVertices.Length;
            _bodyVertices = new Vector2[count];
            _worldVertices = new Vector2[count];
            var area = 0f;
            for (var i = 0; i < count; ++i)
                area += Vector2.Cross(bodyVertices[i], bodyVertices[(i + 1) % count]);
            for (var i = 0; i < count; ++i)
                _bodyVertices[i] = area >= 0f ? bodyVertices[i] : bodyVertices[count - 1 - i];
        }

        internal override void Attach(Vector2 bodyPosition, float bodyAngle)
        {
        }

        /// <summary>
        /// The vertices placed by the body's position and angle (a shared buffer, valid until the next call).
        /// </summary>
        internal Vector2[] WorldVertices(Vector2 bodyPosition, float bodyAngle)
        {
            for (var i = 0; i < _bodyVertices.Length; ++i)
                _worldVertices[i] = bodyPosition + Rotate(_bodyVertices[i], bodyAngle);
            return _worldVertices;
        }

        internal override bool Cast(ref VoltRayCast ray, float radius, Vector2 bodyPosition, float bodyAngle,
            out float distance, out Vector2 normal)
        {
            var vertices = WorldVertices(bodyPosition, bodyAngle);
            return radius > 0f
                ? CircleCast(ref ray, radius, vertices, out distance, out normal)
                : RayCast(ref ray, vertices, out distance, out normal);
        }

        /// <summary>
        /// Clips the ray by each edge's half-plane; the last entering edge gives the hit.
        /// </summary>
        private static bool RayCast(ref VoltRayCast ray, Vector2[] vertices, out float distance, out Vector2 normal)
        {
            distance = 0f;
            normal = Vector2.zero;
            var enter = 0f;
            var exit = ray.distance;
            var entered = false;
            var count = vertices.Length;
            for (var i = 0; i < count; ++i)
            {
                var a = vertices[i];
                var n = EdgeNormal(a, vertices[(i + 1) % count]);
                var numerator = Vector2.Dot(a - ray.origin, n);
                var denominator = Vector2.Dot(ray.direction, n);
                if (denominator == 0f)
                {
                    if (numerator < 0f)
                        return false;
                    continue;
                }
                var t = numerator / denominator;
                if (denominator < 0f)
                {
                    if (t > enter)
                    {
                        enter = t;
                        normal = n;
                        entered = true;
                    }
                }
                else if (t < exit)
                {
                    exit = t;
                }
                if (enter > exit)
                    return false;
            }
            // An origin inside (or on) the polygon never enters it, so the ray passes out unhit.
            if (!entered)
                return false;
            distance = enter;
            return true;
        }

        /// <summary>
        /// A circle swept along the ray against the polygon grown by the radius: its edges pushed out
        /// and its corners rounded.
        /// </summary>
        private static bool CircleCast(ref VoltRayCast ray, float radius, Vector2[] vertices, out float distance,
            out Vector2 normal)
        {
            if (CirclePolygon(ray.origin, radius, vertices, out normal, out _))
            {
                distance = 0f;
                return true;
            }

            distance = float.PositiveInfinity;
            var count = vertices.Length;
            for (var i = 0; i < count; ++i)
            {
                var a = vertices[i];
                var b = vertices[(i + 1) % count];
                var n = EdgeNormal(a, b);
                var denominator = Vector2.Dot(ray.direction, n);
                if (denominator < 0f)
                {
                    var t = Vector2.Dot(a + n * radius - ray.origin, n) / denominator;
                    if (t >= 0f && t < distance)
                    {
                        var edge = b - a;
                        var s = Vector2.Dot(ray.PointAt(t) - n * radius - a, edge) / edge.sqrMagnitude;
                        if (s >= 0f && s <= 1f)
                        {
                            distance = t;
                            normal = n;
                        }
                    }
                }
                if (RayCircle(ref ray, a, radius, out var cornerDistance, out var cornerNormal) &&
                    cornerDistance < distance)
                {
                    distance = cornerDistance;
                    normal = cornerNormal;
                }
            }
            return distance <= ray.distance;
        }
    }
}
