using Aftermath.Common.ConfigParams.Map;
using UnityEngine;

namespace Aftermath.MapEditor.Markers
{
    /// <summary>
    /// A scene object that stands for one map object; the map is exported from the markers. The
    /// simulation is flat, so the marker's ground position (x, z) becomes the object's position.
    /// </summary>
    public abstract class MapObjectMarker : MonoBehaviour
    {
        public abstract MapObject GetMapObject();

        public Volatile.Vector2 GetPosition()
        {
            var position = transform.position;
            return new Volatile.Vector2(position.x, position.z);
        }
    }
}
