/*
 * Turns its object around Axis by Angle degrees and turns pointer drags along one configured
 * screen axis into angle changes, scaled by a speed factor. Setting Angle rewrites the rotation
 * and raises OnAngleChanged. Changing Axis only rewrites the rotation. OnAngleChanged is created
 * in Awake, so Angle must not receive a new value before then.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;


namespace Aftermath.Client.Views.UI
{
    public class GameObjectRotator : MonoBehaviour
    {
        public class AngleChangedEvent : UnityEvent
        {
        }

        private enum DragAxis
        {
            X,
            Y
        }

        private float _angle;

        private Vector3 _axis = Vector3.up;

        [SerializeField]
        private DragAxis _dragAxis;

        /// <summary>
        /// Degrees of rotation per pixel of drag, limited to the range 0 to 1.
        /// </summary>
        [SerializeField, Range(0f, 1f)]
        private float _dragSpeedDownFactor = 1f;

        public AngleChangedEvent OnAngleChanged
        {
            get;
            set;
        }

        public float Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                if (_angle != value)
                {
                    if (value < 0f && value > 360f)
                    {
                        throw new System.ArgumentException();
                    }
                    _angle = value;
                    UpdateRotation();
                    OnAngleChanged.Invoke();
                }
            }
        }

        public Vector3 Axis
        {
            get
            {
                return _axis;
            }
            set
            {
                if (_axis != value)
                {
                    _axis = value;
                    UpdateRotation();
                }
            }
        }

        public void OnDrag(BaseEventData eventData)
        {
            // The event must be a PointerEventData for the cast to succeed.
            var pointerData = (PointerEventData)eventData;
            var delta = 0f;
            switch (_dragAxis)
            {
                case DragAxis.X:
                    // On the X axis, dragging right lowers the angle; on the Y axis, dragging up
                    // raises it.
                    delta = -pointerData.delta.x;
                    break;
                case DragAxis.Y:
                    delta = (pointerData.delta.y);
                    break;
            }
            // For example, an angle of 10 with a 40-pixel drag left on X and a factor of 0.5 gives
            // 10 + 40 × 0.5 = 30.
            Angle = ClampAngle(Angle + delta * _dragSpeedDownFactor);
        }

        private void Awake()
        {
            OnAngleChanged = new AngleChangedEvent();
        }

        private void Start()
        {
            UpdateRotation();
        }

        private void UpdateRotation()
        {
            transform.rotation = Quaternion.AngleAxis(_angle, _axis);
        }

        public static float ClampAngle(float a)
        {
            // C# % keeps the sign of the dividend, so negative results are shifted up: -30 becomes
            // 330, and 370 becomes 10.
            a %= 360;
            return a < 0f ? 360f + a : a;
        }
    }
}
