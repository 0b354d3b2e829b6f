/*
 * Pins a UI element to the screen projection of a world target every LateUpdate, offset by a pixel
 * shift. Derived classes can override Start and LateUpdate.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public class ScreenTargetUi : MonoBehaviour
    {
        public Transform Target
        {
            get => _target;
            set
            {
                _target = value;
            }
        }

        public Vector2 Shift
        {
            get => _shift;
            set
            {
                _shift = value;
            }
        }

        /// <summary>
        /// Camera.main is fetched on first use and kept from then on.
        /// </summary>
        protected Camera Camera => _camera ?? (_camera = Camera.main);

        [SerializeField]
        private Transform _target;
        [SerializeField]
        private Vector2 _shift;

        private Camera _camera;
        protected RectTransform Transform;

        protected virtual void Start()
        {
            Transform = GetComponent<RectTransform>();
        }

        protected virtual void LateUpdate()
        {
            if (_target == null)
            {
                return;
            }

            var screenPosition = Camera.WorldToScreenPoint(_target.position);
            // A target behind the camera gives a negative z; flipping the point through the
            // screen centre keeps the element on screen, mirrored.
            if (screenPosition.z < 0f)
            {
                screenPosition = new Vector3(Screen.width, Screen.height, 0f) - screenPosition;
            }

            var shift = new Vector3(_shift.x, _shift.y, 0f);
            // Z is dropped so the pixel coordinates can be assigned directly as the element's
            // position. This lines up with the screen when the canvas's world units are pixels, as
            // on an overlay canvas. The shift is added after projection, so it is measured in
            // pixels.
            screenPosition.z = 0f;

            Transform.position = screenPosition + shift; 
        }
    }
}
