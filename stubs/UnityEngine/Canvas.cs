// Stand-in for the game engine's UnityEngine.Canvas: the root of a UI tree; a screen-space canvas sizes its
// RectTransform to the screen divided by its scale factor (no registry serves the engine).
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        private float _scaleFactor = 1f;

        public RenderMode renderMode { get; set; }
        public int sortingOrder { get; set; }
        public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }

        public float scaleFactor
        {
            get { return _scaleFactor; }
            set
            {
                _scaleFactor = value <= 0f ? 1f : value;
                var rt = transform as RectTransform;
                if (rt != null && renderMode != RenderMode.WorldSpace && isRootCanvas)
                {
                    rt.anchorMin = rt.anchorMax = Vector2.zero;
                    rt.sizeDelta = new Vector2(Screen.width / _scaleFactor, Screen.height / _scaleFactor);
                    rt.localScale = Vector3.one * _scaleFactor;
                }
            }
        }
    }
}
