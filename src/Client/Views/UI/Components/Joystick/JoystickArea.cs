/*
 * A larger touch region that forwards pointer and drag events to its Joystick. When this area is
 * dynamic, a press first moves the joystick's parent to the touch point, and end-of-drag is
 * forwarded. Otherwise end-of-drag is dropped. A release always puts the joystick's parent back on
 * _parentPivot before passing the event on. This Dynamic flag is separate from the joystick's own
 * flag.
 */
using UnityEngine;
using UnityEngine.EventSystems;


namespace Aftermath.Client.Views.UI.Components.Joystick
{
    public sealed class JoystickArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler,
        IDragHandler, IEndDragHandler
    {
        [SerializeField]
        private Joystick _joystick;

        [SerializeField]
        private RectTransform _parentPivot;

        private RectTransform _joystickParentTransform;

        [SerializeField]
        private bool _dynamic;

        public Joystick Joystick
        {
            get { return _joystick; }
            set
            {
                // The cached parent transform belongs to the previous joystick, so it is refreshed
                // only when the reference actually changes.
                if (_joystick != value)
                {
                    _joystick = value;
                    SetJoystickParams();
                }
            }
        }

        public bool Dynamic
        {
            get { return _dynamic; }
            set { _dynamic = value; }
        }

        private void Start()
        {
            SetJoystickParams();
        }

        private void SetJoystickParams()
        {
            // The joystick must have a parent. The cached parent transform is used on every
            // release.
            _joystickParentTransform = _joystick.transform.parent.GetComponent<RectTransform>();
        }

        void IPointerDownHandler.OnPointerDown(PointerEventData data)
        {
            if (Dynamic)
            {
                _joystick.transform.parent.position = data.position;
            }
            _joystick.OnPointerDown(data);
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData data)
        {
            _joystickParentTransform.localPosition = _parentPivot.localPosition;
            // The knob is zeroed relative to its parent before the joystick's own handler runs.
            // When the joystick is not dynamic, that handler then moves the knob onto _pivot.
            _joystick.transform.localPosition = Vector3.zero;
            _joystick.OnPointerUp(data);
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            _joystick.OnDrag(eventData);
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            if (Dynamic)
            {
                _joystick.OnEndDrag(eventData);
            }
        }
    }
}
