/*
 * Holds an invisibility spot's Radius, and the base constructor stamps the InvisibilitySpot kind
 * with the position.
 */
using Volatile;

namespace Aftermath.Common.ConfigParams.Map
{
    public sealed class InvisibilitySpotMapObject : MapObject
    {
        public float Radius;

        public InvisibilitySpotMapObject(Vector2 position, float radius)
            : base(MapObjectType.InvisibilitySpot, position)
        {
            Radius = radius;
        }
    }
}
