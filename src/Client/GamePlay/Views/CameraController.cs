/*
 * Moves a camera rig to follow a target and eases the child camera toward an offset that is set
 * from outside. Offset turns a direction into that offset: it is longer when the direction agrees
 * with _offsetBaseVector, and it adds a pull back along the camera's forward. ResetOffset sets the
 * offset to zero. Each LateUpdate places the rig at the target plus _initialOffset, moves the
 * camera's local position part way toward the offset, and records the camera's world Euler angles
 * for CameraRotation.
 */
using UnityEngine;
using UnityEngine.Serialization;

#pragma warning disable 0649 // To disable error about serializable fields initialization

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class CameraController : MonoBehaviour
    {
        [SerializeField, Tooltip("The position that that camera will be following")]
        private Transform _target;
        [SerializeField] private Transform _cameraTransform;
        [SerializeField] private Vector3 _initialOffset;
        [SerializeField, Tooltip("The speed with which the camera offset will be following.")]
        private float _offsetSmooth = 2f;

        private Vector3 _cameraOffset;
        private Vector3 _cameraRotation;

        [FormerlySerializedAs("offsetScaleMin"), SerializeField]
        private float _offsetUp = 1.0f;

        [FormerlySerializedAs("offsetScaleMax"), SerializeField]
        private float _offsetDown = 2.0f;

        [SerializeField]
        private Vector3 _offsetBaseVector = Vector3.forward;

        [SerializeField]
        private float _maxCameraHeightOffset = 2;

        public Transform Target
        {
            get { return _target; }
            set { _target = value; }
        }

        public Vector3 CameraRotation { get { return _cameraRotation; } }

        public void Offset(Vector3 direction, float minOffsetModifier, float maxOffsetModifier)
        {
            //Calculate mix and max offsets
            var cameraOffsetMIN = minOffsetModifier * _offsetUp;
            var cameraOffsetMAX = maxOffsetModifier * _offsetDown;

            //Calculate cosine angle between player forwards and direction (how are the direction and player is turned)
            var forwardsAngle = Vector3.Dot(direction, _offsetBaseVector);

            //Calculate real camera offset
            var cameraOffsetFinal = cameraOffsetMIN;
            // For unit vectors the dot product runs from −1 to 1; this maps it onto 0 to 1 to
            // blend from min to max. With min 1, max 2 and a dot of 0, the result is 1.5.
            cameraOffsetFinal += (cameraOffsetMAX - cameraOffsetMIN) * (forwardsAngle + 1) / 2.0f;

            _cameraOffset = direction * cameraOffsetFinal;
            // Pulls the camera back along its forward by the same length, clamped to
            // 0.._maxCameraHeightOffset. LateUpdate applies the sum as a local position.
            _cameraOffset += _cameraTransform.forward * -Mathf.Clamp(cameraOffsetFinal, 0, _maxCameraHeightOffset);
        }

        public void ResetOffset()
        {
            _cameraOffset = Vector3.zero;
        }

        private void LateUpdate()
        {
            // ReSharper disable once ConvertNullableToShortForm
            if (_target == null)
            {
                return;
            }

            var position = _target.position + _initialOffset;
            var offsetSmooth = _offsetSmooth * Time.deltaTime;

            // Reposition transform
            transform.position = position;

            // The lerp factor is speed times frame time, for example 2 × 0.016 = 0.032. Each frame
            // closes about 3% of the remaining gap, so the motion eases out.
            _cameraTransform.localPosition = Vector3.Lerp(_cameraTransform.localPosition,
                _cameraOffset, offsetSmooth);
            _cameraRotation = _cameraTransform.eulerAngles;
        }
    }
}

#pragma warning restore 0649
