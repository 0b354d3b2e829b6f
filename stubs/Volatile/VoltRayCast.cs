// Stand-in for the Volatile physics library's ray (no registry serves Volatile).
namespace Volatile
{
    /// <summary>
    /// A ray from origin along a unit direction, up to distance.
    /// </summary>
    public struct VoltRayCast
    {
        public readonly Vector2 origin;
        public readonly Vector2 direction;
        public readonly float distance;

        public VoltRayCast(Vector2 origin, Vector2 direction, float distance)
        {
            this.origin = origin;
            this.direction = direction;
            this.distance = distance;
        }

        public Vector2 PointAt(float travel) => origin + direction * travel;
    }
}
