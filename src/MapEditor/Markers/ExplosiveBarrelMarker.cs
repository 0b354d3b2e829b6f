/*
 * Map editor marker that exports an explosive barrel sized from its capsule collider's scaled
 * radius and height. While selected, it draws a red wire sphere of _damageRadius around itself.
 */
using Aftermath.Common.ConfigParams.Map;
using Aftermath.MapEditor.Utilities;
using UnityEngine;

namespace Aftermath.MapEditor.Markers
{
    [RequireComponent(typeof(CapsuleCollider))]
    public sealed class ExplosiveBarrelMarker : MapObjectMarker
    {
        [SerializeField]
        private float _damageRadius;

        public override MapObject GetMapObject()
        {
            var collider = GetComponent<CapsuleCollider>();

            var height = collider.GetScaledHeight();

            return new ExplosiveBarrelObject(
                    GetPosition(),
                    collider.GetScaledRadius(),
                    height);
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = new Color(1, 0, 0);
            Gizmos.DrawWireSphere(transform.position, _damageRadius);
        }
    }
}
