/*
 * Describes a beacon on a map by name, capture time and radius. MapConverter rounds CaptureTime to
 * a whole uint.
 */
using Volatile;

namespace Aftermath.Common.ConfigParams.Map
{
    public sealed class BeaconObject : MapObject
    {
        public string Name;
        public float CaptureTime;
        public float Radius;

        public BeaconObject(Vector2 position, string name, float captureTime, float radius)
            : base(MapObjectType.Beacon, position)
        {
            Name = name;
            CaptureTime = captureTime;
            Radius = radius;
        }
    }
}
