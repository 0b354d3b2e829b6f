/*
 * Holds a barrel's Radius and Height on top of the position, and the base constructor stamps the
 * ExplosiveBarrel kind.
 */
using Volatile;

namespace Aftermath.Common.ConfigParams.Map
{
    public sealed class ExplosiveBarrelObject : MapObject
    {
        public float Radius;
        public float Height;

        public ExplosiveBarrelObject(Vector2 position, float radius, float height)
            : base(MapObjectType.ExplosiveBarrel, position)
        {
            Radius = radius;
            Height = height;
        }
    }
}
