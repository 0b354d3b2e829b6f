// Stand-in for the Volatile physics library's world (no registry serves Volatile).
using System.Collections.Generic;

namespace Volatile
{
    /// <summary>
    /// Holds the bodies, moves the dynamic ones each update and pushes them out of what they
    /// overlap, and answers ray and circle casts, now or some ticks back.
    /// </summary>
    public sealed class VoltWorld
    {
        private const int ResolvePasses = 3;

        public float DeltaTime { get; set; } = 0.02f;
        public int HistoryLength { get; }
        public float Damping { get; }
        public IEnumerable<VoltBody> Bodies => _bodies;

        private readonly List<VoltBody> _bodies = new List<VoltBody>();

        public VoltWorld(int historyLength = 0, float damping = 0.999f)
        {
            HistoryLength = historyLength;
            Damping = damping;
        }

        public VoltCircle CreateCircleWorldSpace(Vector2 origin, float radius)
        {
            return new VoltCircle(origin, radius);
        }

        public VoltPolygon CreatePolygonBodySpace(Vector2[] vertices)
        {
            return new VoltPolygon(vertices);
        }

        public VoltBody CreateStaticBody(Vector2 position, float angle, params VoltShape[] shapes)
        {
            return Add(new VoltBody(position, angle, true, HistoryLength, shapes));
        }

        public VoltBody CreateDynamicBody(Vector2 position, float angle, params VoltShape[] shapes)
        {
            return Add(new VoltBody(position, angle, false, HistoryLength, shapes));
        }

        public void RemoveBody(VoltBody body)
        {
            _bodies.Remove(body);
        }

        /// <summary>
        /// One tick: the present places go into history, then every dynamic body moves by its
        /// velocity and is pushed out of the bodies it collides with.
        /// </summary>
        public void Update()
        {
            foreach (var body in _bodies)
                body.Record();
            foreach (var body in _bodies)
                if (!body.IsStatic)
                    body.Integrate(DeltaTime, Damping);
            foreach (var body in _bodies)
                if (!body.IsStatic)
                    Resolve(body, true);
        }

        /// <summary>
        /// Moves one dynamic body alone by a tick (no history is written) and pushes it out of static
        /// bodies, and out of dynamic ones too when collideDynamic is set.
        /// </summary>
        public void Update(VoltBody body, bool collideDynamic)
        {
            if (body.IsStatic)
                return;
            body.Integrate(DeltaTime, Damping);
            Resolve(body, collideDynamic);
        }

        public bool RayCast(ref VoltRayCast ray, ref VoltRayResult result, VoltBodyFilter filter = null,
            int ticksBehind = 0)
        {
            return Cast(ref ray, 0f, ref result, filter, ticksBehind);
        }

        public bool CircleCast(ref VoltRayCast ray, float radius, ref VoltRayResult result,
            VoltBodyFilter filter = null, int ticksBehind = 0)
        {
            return Cast(ref ray, radius, ref result, filter, ticksBehind);
        }

        private VoltBody Add(VoltBody body)
        {
            _bodies.Add(body);
            return body;
        }

        private bool Cast(ref VoltRayCast ray, float radius, ref VoltRayResult result, VoltBodyFilter filter,
            int ticksBehind)
        {
            foreach (var body in _bodies)
            {
                if (filter != null && !filter(body))
                    continue;
                body.GetPlace(ticksBehind, out var position, out var angle);
                foreach (var shape in body.Shapes)
                    if (shape.Cast(ref ray, radius, position, angle, out var distance, out var normal))
                        result.Offer(body, distance, normal);
            }
            return result.IsValid;
        }

        private void Resolve(VoltBody body, bool collideDynamic)
        {
            for (var pass = 0; pass < ResolvePasses; ++pass)
            {
                var moved = false;
                foreach (var other in _bodies)
                {
                    if (other == body || !other.IsStatic && !collideDynamic)
                        continue;
                    if (body.CollisionFilter != null && !body.CollisionFilter(body, other))
                        continue;
                    foreach (var shape in body.Shapes)
                    foreach (var otherShape in other.Shapes)
                    {
                        if (!shape.Contact(body.Position, body.Angle, otherShape, other.Position, other.Angle,
                            out var normal, out var depth))
                            continue;
                        body.Move(normal * depth);
                        var into = Vector2.Dot(body.LinearVelocity, normal);
                        if (into < 0f)
                            body.LinearVelocity -= normal * into;
                        moved = true;
                    }
                }
                if (!moved)
                    return;
            }
        }
    }
}
