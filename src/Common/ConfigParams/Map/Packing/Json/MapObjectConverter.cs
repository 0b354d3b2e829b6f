/*
 * Chooses which MapObject subclass to build from the JSON's Type field during deserialization.
 * JsonMapUnpacker registers it so the map's abstract MapObject entries can be created.
 */
using System;
using Aftermath.Common.Json;
using Newtonsoft.Json.Linq;
using Volatile;

namespace Aftermath.Common.ConfigParams.Map.Packing.Json
{
    /// <summary>
    /// Reads a map object as the kind its "Type" field names.
    /// </summary>
    public sealed class MapObjectConverter : JsonCreationConverter<MapObject>
    {
        protected override MapObject Create(Type objectType, JObject jObject)
        {
            // A missing Type field makes the indexer return null, and this call then throws.
            var type = jObject["Type"].ToObject<MapObjectType>();
            switch (type)
            {
                case MapObjectType.SpawnPoint:
                    // Each kind is built with zero, null or default arguments, and Create copies
                    // nothing else from jObject.
                    return new SpawnPointObject(Vector2.zero, 0, Vector2.zero);
                case MapObjectType.AmmoPowerUp:
                    return new AmmoPowerUpObject(Vector2.zero, 0f, default, 0f, 0f, 0f);
                case MapObjectType.Beacon:
                    return new BeaconObject(Vector2.zero, null, 0f, 0f);
                case MapObjectType.ExplosiveBarrel:
                    return new ExplosiveBarrelObject(Vector2.zero, 0f, 0f);
                case MapObjectType.InvisibilitySpot:
                    return new InvisibilitySpotMapObject(Vector2.zero, 0f);
                case MapObjectType.StaticCircleCollider:
                    return new StaticCircleColliderObject(Vector2.zero, 0f, 0f);
                case MapObjectType.StaticBoxCollider:
                    return new StaticBoxColliderObject(Vector2.zero, 0f, Vector2.zero, 0f);
                // A Type that converts to none of these seven kinds throws ArgumentException
                // naming it.
                default:
                    throw new ArgumentException("Unknown map object type " + type);
            }
        }
    }
}
