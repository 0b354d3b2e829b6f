/*
 * Sets the camera's vertical field of view so the horizontal view stays what the reference field
 * of view gives at the canvas scaler's reference aspect. It recomputes when enabled and whenever
 * the tracked rect reports a dimension change, and unsubscribes when disabled.
 */
using Aftermath.Client.Views.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Aftermath.Client.Views.Cameras
{
    [RequireComponent(typeof(Camera))]
    public sealed class CameraFovAdapter : MonoBehaviour
    {
        [SerializeField] private RectTransfromDimensionsTracker _screenSizeTracker;
        [SerializeField] private CanvasScaler _canvasScaler;
        private Camera _camera;

        [SerializeField] private float _referenceFieldOfView = 60.0f;

        private void Awake()
        {
            _camera = GetComponent<Camera>();
        }

        private void OnEnable()
        {
            _screenSizeTracker.OnDimensionsChange.AddListener(UpdateFieldOfView);
            UpdateFieldOfView();
        }

        private void OnDisable()
        {
            _screenSizeTracker.OnDimensionsChange.RemoveListener(UpdateFieldOfView);
        }

        public void UpdateFieldOfView()
        {
            var referenceResolution = _canvasScaler.referenceResolution;
            // Reference aspect comes from the canvas scaler's reference resolution, e.g. 1920x1080
            // gives about 1.778.
            _camera.fieldOfView = ComputeFieldOfView(_camera.aspect,
                referenceResolution.x / referenceResolution.y, _referenceFieldOfView);
        }

        /// <summary>
        /// Scales the tangent of the half angle by referenceAspect / aspect; with reference 60°,
        /// reference aspect 1.778 and a 4:3 camera (1.333), tan 30° = 0.577 becomes 0.770, atan
        /// gives 37.6°, doubled to about 75.2°. Equal aspects return the reference angle unchanged.
        /// </summary>
        private static float ComputeFieldOfView(float aspect, float referenceAspect, float referenceFieldOfView)
        {
            return Mathf.Atan(referenceAspect / aspect * Mathf.Tan(referenceFieldOfView * 0.5f * Mathf.Deg2Rad))
                * Mathf.Rad2Deg * 2;
        }
    }
}
