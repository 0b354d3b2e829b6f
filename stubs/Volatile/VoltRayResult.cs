// Stand-in for the Volatile physics library's cast result (no registry serves Volatile).
namespace Volatile
{
    /// <summary>
    /// The nearest hit of a ray or circle cast. Body is null when nothing was hit.
    /// </summary>
    public struct VoltRayResult
    {
        public VoltBody Body { get; private set; }
        public float Distance { get; private set; }
        public Vector2 Normal { get; private set; }

        public bool IsValid => Body != null;

        /// <summary>
        /// Keeps the hit if it is nearer than the one held.
        /// </summary>
        internal void Offer(VoltBody body, float distance, Vector2 normal)
        {
            if (Body != null && distance >= Distance)
                return;
            Body = body;
            Distance = distance;
            Normal = normal;
        }
    }
}
