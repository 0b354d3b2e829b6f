/*
 * Map editor marker that exports an invisibility spot with its position and collide radius, drawn
 * as a green wire sphere while selected.
 */
using Aftermath.Common.ConfigParams.Map;
using UnityEngine;

namespace Aftermath.MapEditor.Markers
{
    public sealed class InvisibilitySpotMarker : MapObjectMarker
    {
        [SerializeField]
        private float _collideRadius;

        public override MapObject GetMapObject()
        {
            return new InvisibilitySpotMapObject(
                    GetPosition(),
                    _collideRadius);
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = new Color(0, 1, 0);
            Gizmos.DrawWireSphere(transform.position, _collideRadius);
        }
    }
}
