/*
 * Contact result: the travel distance plus the point and normal as Volatile vectors.
 */
using Volatile;

namespace Aftermath.Common.Physics {
    public struct ContactPoint {
        public float TravelDistance;
        public Vector2 Point;
        public Vector2 Normal;
    }
}
