/*
 * Map editor marker that exports a beacon with its position, name, capture time and radius, and
 * draws that radius as a red wire sphere while the object is selected in the editor.
 */
using Aftermath.Common.ConfigParams.Map;
using UnityEngine;

namespace Aftermath.MapEditor.Markers
{
    public sealed class BeaconMarker : MapObjectMarker
    {
        public string Name
        {
            get { return _name; }
        }

        [SerializeField]
        private string _name;

        [SerializeField]
        private float _captureTime;

        [SerializeField]
        private float _radius;
        
        public override MapObject GetMapObject()
        {
            return new BeaconObject(
                    GetPosition(),
                    _name,
                    _captureTime,
                    _radius);
        }

        private void OnDrawGizmosSelected()
        {
            Gizmos.color = new Color(1, 0, 0);
            Gizmos.DrawWireSphere(transform.position, _radius);
        }
    }

}
