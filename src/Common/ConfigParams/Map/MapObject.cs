using Volatile;

namespace Aftermath.Common.ConfigParams.Map
{
    /// <summary>
    /// One object placed on a map; Type tells the JSON reader which kind to build.
    /// </summary>
    public abstract class MapObject
    {
        public MapObjectType Type;
        public Vector2 Position;

        protected MapObject(MapObjectType type, Vector2 position)
        {
            Type = type;
            Position = position;
        }
    }
}
