/*
 * Turns each map object, in list order, into one new rule-book entity and adds the components that
 * match the object's runtime type. Spawn points also link to a team entity by TeamId. Any other
 * type throws ArgumentException, and entities built for earlier objects stay in the rule book.
 */
using System;
using Aftermath.Common.RuleBook;

namespace Aftermath.Common.ConfigParams.Map.Convert
{
    /// <summary>
    /// Turns the objects of a map into rule-book entities, one entity per object.
    /// </summary>
    public sealed class MapConverter
    {
        public void Convert(global::Map map, TableSet ruleBook)
        {
            foreach (var mapObject in map.Objects)
            {
                // The entity is created before the type check, so an unrecognised object still
                // leaves one empty entity behind when the exception is thrown.
                var entity = ruleBook.CreateEntity();
                switch (mapObject)
                {
                    case SpawnPointObject o:
                        // The team entity may not hold its Team yet; CreateEntity gives the one
                        // with that id, new or existing.
                        entity.AddSpawnZone(ruleBook.CreateEntity(o.TeamId), o.Position, o.Size);
                        break;
                    case AmmoPowerUpObject o:
                        entity.AddAmmoPowerUpStats(o.AmmoPowerUpType, o.AmmoCountPercent, o.Position, o.Radius,
                            o.StartSpawnTime, o.RespawnTime);
                        break;
                    case BeaconObject o:
                        // Math.Round uses banker's rounding before the uint cast, so 2.5 becomes 2
                        // and 3.5 becomes 4.
                        entity.AddBeaconStats(o.Name, (uint) Math.Round(o.CaptureTime), o.Position, o.Radius);
                        break;
                    case ExplosiveBarrelObject o:
                        entity.AddExplosiveBarrelStats(o.Position, o.Radius, o.Height);
                        break;
                    case InvisibilitySpotMapObject o:
                        entity.AddInvisibilitySpotStats(o.Position, o.Radius);
                        break;
                    case StaticCircleColliderObject o:
                        // Circles get rotation 0f, while boxes below pass their own Angle.
                        entity.AddTransform(o.Position, 0f);
                        entity.AddStaticCircleCollider(o.Radius, o.Height);
                        break;
                    case StaticBoxColliderObject o:
                        entity.AddTransform(o.Position, o.Angle);
                        entity.AddStaticBoxCollider(o.Size, o.Height);
                        break;
                    default:
                        throw new ArgumentException("Unknown map object type " + mapObject.Type);
                }
            }
        }
    }
}
