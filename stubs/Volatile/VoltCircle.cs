// Stand-in for the Volatile physics library's circle shape (no registry serves Volatile).
namespace Volatile
{
    public sealed class VoltCircle : VoltShape
    {
        public float Radius { get; }

        private readonly Vector2 _worldOrigin;
        private Vector2 _localCenter;

        /// <summary>
        /// The origin is in world space; attaching the circle to a body puts it in body space.
        /// </summary>
        internal VoltCircle(Vector2 worldOrigin, float radius)
        {
            _worldOrigin = worldOrigin;
            Radius = radius;
        }

        internal override void Attach(Vector2 bodyPosition, float bodyAngle)
        {
            _localCenter = Rotate(_worldOrigin - bodyPosition, -bodyAngle);
        }

        internal Vector2 WorldCenter(Vector2 bodyPosition, float bodyAngle)
        {
            return bodyPosition + Rotate(_localCenter, bodyAngle);
        }

        internal override bool Cast(ref VoltRayCast ray, float radius, Vector2 bodyPosition, float bodyAngle,
            out float distance, out Vector2 normal)
        {
            var center = WorldCenter(bodyPosition, bodyAngle);
            var reach = Radius + radius;
            var offset = ray.origin - center;
            if (radius > 0f && offset.sqrMagnitude <= reach * reach)
            {
                distance = 0f;
                normal = offset.sqrMagnitude > 1e-12f ? offset.normalized : -ray.direction;
                return true;
            }
            return RayCircle(ref ray, center, reach, out distance, out normal);
        }
    }
}
