/*
 * Holds a box collider's Angle, Size and Height on top of the position, and the base constructor
 * stamps the StaticBoxCollider kind that MapObjectConverter switches on.
 */
using Volatile;

namespace Aftermath.Common.ConfigParams.Map
{
    public sealed class StaticBoxColliderObject : MapObject
    {
        public float Angle;
        public Vector2 Size;
        public float Height;

        public StaticBoxColliderObject(Vector2 position, float angle, Vector2 size, float height)
            : base(MapObjectType.StaticBoxCollider, position)
        {
            Angle = angle;
            Size = size;
            Height = height;
        }
    }
}
