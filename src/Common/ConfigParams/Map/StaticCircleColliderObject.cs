/*
 * Holds a circle collider's Radius and Height, and the base constructor stamps the
 * StaticCircleCollider kind that MapObjectConverter switches on.
 */
using Volatile;

namespace Aftermath.Common.ConfigParams.Map
{
    public sealed class StaticCircleColliderObject : MapObject
    {
        public float Radius;
        public float Height;

        public StaticCircleColliderObject(Vector2 position, float radius, float height)
            : base(MapObjectType.StaticCircleCollider, position)
        {
            Radius = radius;
            Height = height;
        }
    }
}
