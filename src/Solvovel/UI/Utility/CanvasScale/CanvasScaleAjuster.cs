/*
 * Widens the CanvasScaler reference resolution on screens wider than the reference aspect, so the
 * layout keeps its reference height and gains width. Awake stores the reference resolution set in
 * the inspector and its aspect, then runs the correction once. The _swLast, _shLast and _dpiLast
 * fields record the screen at that moment.
 */
using ThirdParty.IosSafeAreaPlugin;
using UnityEngine;
using UnityEngine.UI;

namespace Solvovel.UI.Utility.CanvasScale
{
    /// <summary>
    /// Автоматически подстраивает масштаб интерфейса под разрешение экрана.
    /// </summary>
    [RequireComponent(typeof(CanvasScaler))]
    public sealed class CanvasScaleAjuster : MonoBehaviour
    {
        private int _swLast;
        private int _shLast;
        private float _dpiLast;

        private CanvasScaler _canvasScaler;
        private Vector2 _referenceResolution;
        private float _extremalCategoryAspect;

        [SerializeField]
        private bool _considerSafeArea = true;

        private void Awake()
        {
            _canvasScaler = GetComponent<CanvasScaler>();
            _referenceResolution = _canvasScaler.referenceResolution;
            _extremalCategoryAspect = _referenceResolution.x / _referenceResolution.y;
            CorrectReferenceResolution();
        }

        private void CorrectReferenceResolution()
        {
            _swLast = Screen.width;
            _shLast = Screen.height;
            _dpiLast = Screen.dpi;

            var resolution = _referenceResolution;
            // Example: a 1920x1080 reference (aspect 1.78) on a 2436x1125 screen (aspect 2.17)
            // with a safe area 1041 tall gives y = (int)(1125/1041*1080) = 1167 and x =
            // (int)(2.165*1167) = 2526. Screens no wider than the reference aspect keep the
            // reference as it is.
            var screenAspect = (float) Screen.width / Screen.height;
            if (screenAspect > _extremalCategoryAspect)
            {
                if (_considerSafeArea)
                {
                    var safeArea = SafeArea.GetArea();
                    var halfHeightCorrectionCofficient = Screen.height / safeArea.size.y;
                    // Increases the reference height by the ratio of full height to safe-area
                    // height.
                    resolution.y = (int) (halfHeightCorrectionCofficient * resolution.y);
                }

                resolution.x = (int) (screenAspect * resolution.y);
            }

            _canvasScaler.referenceResolution = resolution;
            // Disabling and re-enabling the scaler reruns its setup, so the new reference
            // resolution takes effect.
            _canvasScaler.enabled = false;
            _canvasScaler.enabled = true;
        }
    }
}
