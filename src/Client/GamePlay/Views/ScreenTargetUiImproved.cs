/*
 * Keeps a UI element over a world target. Each LateUpdate it projects the target to the screen and
 * converts that point into the parent RectTransform's local space.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public class ScreenTargetUiImproved : MonoBehaviour
    {
        public Transform Target
        {
            get => _target;
            set
            {
                _target = value;
            }
        }

        public Vector3 Shift
        {
            get => _shift;
            set
            {
                _shift = value;
            }
        }

        protected Camera Camera => _camera ?? (_camera = Camera.main);

        [SerializeField]
        private Transform _target;
        /// <summary>
        /// World-space offset added to the target's position before projection.
        /// </summary>
        [SerializeField]
        private Vector3 _shift;

        private Camera _camera;
        protected RectTransform Transform;
        protected Canvas Canvas;

        private Vector2 _localRectPosition;

        protected virtual void Start()
        {
            Transform = GetComponent<RectTransform>();
            Canvas = GetComponentInParent<Canvas>();
        }

        protected virtual void LateUpdate()
        {
            if (_target == null)
            {
                return;
            }

            var worldPos = _target.position + _shift;
            var screenPosition = RectTransformUtility.WorldToScreenPoint(Camera, worldPos);
            // A null camera treats the screen point as belonging to an overlay canvas. When the
            // conversion fails, the element keeps its last anchored position.
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(Transform.parent as RectTransform, screenPosition, null, out _localRectPosition))
            {
                Transform.anchoredPosition = _localRectPosition;
            }
        }
    }
}
