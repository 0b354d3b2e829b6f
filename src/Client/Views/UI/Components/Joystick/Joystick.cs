/*
 * A draggable on-screen stick. Pointer and drag callbacks move the knob's transform to the
 * pointer, MoveConstrained pulls it back inside the allowed radius, and each move raises
 * OnChangeDirection so listeners can read Direction. A release (OnEndDrag, or OnPointerUp when not
 * dynamic) returns the knob to _pivot and its parent to _parentPivot, then raises both
 * OnChangeDirection and OnJoystickRelease. In dynamic mode the pointer-down and pointer-up
 * handlers return at once, so only drag events move and release the knob. Start must run before
 * MoveConstrained can clamp, because Start caches the canvas RectTransform.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;


namespace Aftermath.Client.Views.UI.Components.Joystick
{
    public sealed class Joystick : MonoBehaviour, IEndDragHandler, IDragHandler, IPointerDownHandler, IPointerUpHandler
    {
        private RectTransform _cachedRectTransform;

        public class OnChangeDirectionEvent : UnityEvent { }

        public class OnJoystickReleaseEvent : UnityEvent { }
        
        [SerializeField]
        private bool _dynamic;

        /// <summary>
        /// Radius of knob travel, in the pivot's local units. Direction divides by this value, so
        /// zero gives infinite or NaN components.
        /// </summary>
        [SerializeField]
        private int _maxShift = 100;

        [SerializeField]
        private Canvas _canvas;

        [SerializeField]
        private RectTransform _pivot;

        [SerializeField]
        private RectTransform _parentRectTransform;

        [SerializeField]
        private RectTransform _parentPivot;

        private readonly OnChangeDirectionEvent _onChangeDirection =
            new OnChangeDirectionEvent();

        private readonly OnJoystickReleaseEvent _onJoystickRelease =
            new OnJoystickReleaseEvent();

        private RectTransform _canvasRectTransform;

        public OnChangeDirectionEvent OnChangeDirection
        {
            get { return _onChangeDirection; }
        }

        public OnJoystickReleaseEvent OnJoystickRelease
        {
            get { return _onJoystickRelease; }
        }

        public Vector2 Direction
        {
            // Offset of the knob from the pivot, scaled so that full travel has length 1. For
            // example, with _maxShift 100, a local offset of (50, 0) gives (0.5, 0). The z of the
            // offset is dropped by the conversion to Vector2.
            get { return (transform.localPosition - _pivot.localPosition) / _maxShift; }
            private set { transform.localPosition = _pivot.localPosition + (Vector3)(value * _maxShift); }
        }

        public bool Dynamic
        {
            get { return _dynamic; }
            set { _dynamic = value; }
        }

        public RectTransform RectTransform
        {
            get
            {
                return _cachedRectTransform ?? (_cachedRectTransform = GetComponent<RectTransform>());
            }
        }

        private void Start()
        {
            _canvasRectTransform = _canvas.GetComponent<RectTransform>();
        }

        private void MoveConstrained(PointerEventData eventData)
        {
            // No clamping happens until Start has cached the canvas transform, or while the knob
            // has no parent.
            if (transform.parent != null && _canvasRectTransform != null && eventData != null)
            {
                // The pointer is measured against the parent's world position, which acts as the
                // stick centre.
                Vector2 dragDelta = eventData.position - (Vector2)transform.parent.position;
                // Converts the radius to screen units using the canvas's x scale. For example,
                // _maxShift 100 on a canvas scaled 0.5 allows 50 pixels.
                float scaledRange = _maxShift * _canvasRectTransform.localScale.x;
                if (dragDelta.magnitude > scaledRange)
                {
                    // The knob is already at the pointer, so its offset from the pivot gives the
                    // direction to keep. Only its length is cut back to the radius.
                    var currentDirectionVector = (transform.localPosition - _pivot.localPosition).normalized;
                    var shiftVector = currentDirectionVector * scaledRange;
                    transform.position = transform.parent.position + shiftVector;
                }
            }
        }

        public void OnDrag(PointerEventData eventData)
        {
            // The knob jumps to the pointer first and is clamped before the event fires, so
            // listeners only read the constrained position.
            transform.position = eventData.position;
            MoveConstrained(eventData);
            _onChangeDirection.Invoke();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            // Both the base and the knob return to their rest points before the events fire, so
            // Direction reads zero.
            _parentRectTransform.localPosition = _parentPivot.localPosition;
            transform.localPosition = _pivot.localPosition;
            _onChangeDirection.Invoke();
            _onJoystickRelease.Invoke();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // In dynamic mode a press without a drag moves nothing here.
            if (Dynamic)
            {
                return;
            }
            transform.position = eventData.position;
            MoveConstrained(eventData);
            _onChangeDirection.Invoke();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // In dynamic mode, recentring comes from OnEndDrag instead.
            if (Dynamic)
            {
                return;
            }
            _parentRectTransform.localPosition = _parentPivot.localPosition;
            transform.localPosition = _pivot.localPosition;
            _onChangeDirection.Invoke();
            _onJoystickRelease.Invoke();
        }

        private void OnEnable()
        {
            // Re-enabling resets the stick to rest and announces a zero direction, so a direction
            // held from before the disable is not kept.
            _parentRectTransform.localPosition = _parentPivot.localPosition;
            transform.localPosition = _pivot.localPosition;
            _onChangeDirection.Invoke();
        }
    }
}
