/*
 * Map editor marker that exports an ammo power-up: its position, the capsule collider's scaled
 * radius, the weapon slot, an ammo fraction limited to 0 to 1 in the inspector, and the first
 * spawn and respawn times.
 */
using Aftermath.Common.ConfigParams.Map;
using Aftermath.Common.RuleBook;
using Aftermath.MapEditor.Utilities;
using UnityEngine;

namespace Aftermath.MapEditor.Markers
{
    [RequireComponent(typeof(CapsuleCollider))]
    public class AmmoPowerUpMarker: MapObjectMarker
    {
        [SerializeField]
        private WeaponSlot _ammoPowerUpType;

        [SerializeField]
        private float _startSpawnTime = 0.0f;

        [SerializeField, Range(0, 1.0f)]
        private float _ammoCountPercent = 0.2f;

        [SerializeField]
        private float _respawnTime = 10.0f;


        public override MapObject GetMapObject()
        {
            var collider = GetComponent<CapsuleCollider>();
            return new AmmoPowerUpObject(
                    GetPosition(),
                    collider.GetScaledRadius(),
                    _ammoPowerUpType,
                    _ammoCountPercent,
                    _startSpawnTime,
                    _respawnTime);
        }
    }
}
