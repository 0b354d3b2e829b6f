/*
 * Describes an ammo power-up on a map: its pickup radius, the weapon slot it refills, the ammo
 * share, and its first-spawn and respawn times. The base constructor records the type and
 * position.
 */
using Aftermath.Common.RuleBook;
using Volatile;

namespace Aftermath.Common.ConfigParams.Map
{
    public sealed class AmmoPowerUpObject : MapObject
    {
        public float Radius;
        public WeaponSlot AmmoPowerUpType;
        public float AmmoCountPercent;
        public float StartSpawnTime;
        public float RespawnTime;

        /// <summary>
        /// MapConverter passes these values to AddAmmoPowerUpStats in a different order, with the
        /// position placed before the radius.
        /// </summary>
        public AmmoPowerUpObject(Vector2 position, float radius, WeaponSlot ammoPowerUpType, float ammoCountPercent, float startSpawnTime, float respawnTime)
            : base(MapObjectType.AmmoPowerUp, position)
        {
            Radius = radius;
            AmmoPowerUpType = ammoPowerUpType;
            AmmoCountPercent = ammoCountPercent;
            StartSpawnTime = startSpawnTime;
            RespawnTime = respawnTime;
        }
    }
}
