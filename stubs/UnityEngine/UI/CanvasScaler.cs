// Stand-in for the game engine's UnityEngine.UI.CanvasScaler: works out the canvas scale factor from the screen and
// its reference resolution (no registry serves the engine).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour, IFrameUpdate
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        [SerializeField]
        private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;

        [SerializeField]
        private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        [SerializeField]
        private ScreenMatchMode m_ScreenMatchMode;

        [SerializeField]
        private float m_MatchWidthOrHeight;

        [SerializeField]
        private float m_ScaleFactor = 1f;

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
        public ScreenMatchMode screenMatchMode { get { return m_ScreenMatchMode; } set { m_ScreenMatchMode = value; } }
        public float matchWidthOrHeight { get { return m_MatchWidthOrHeight; } set { m_MatchWidthOrHeight = value; } }
        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            Apply();
        }

        private void Apply()
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null) return;
            // ConstantPhysicalSize keeps the stored scale factor here, unlike Unity, which works
            // it out from the screen's DPI.
            float factor = m_ScaleFactor;
            if (m_UiScaleMode == ScaleMode.ScaleWithScreenSize && m_ReferenceResolution.x > 0f && m_ReferenceResolution.y > 0f)
            {
                float w = Screen.width / m_ReferenceResolution.x;
                float h = Screen.height / m_ReferenceResolution.y;
                switch (m_ScreenMatchMode)
                {
                    case ScreenMatchMode.Expand: factor = Mathf.Min(w, h); break;
                    case ScreenMatchMode.Shrink: factor = Mathf.Max(w, h); break;
                    default:
                        factor = Mathf.Pow(2f, Mathf.Lerp(Mathf.Log(w, 2f), Mathf.Log(h, 2f), m_MatchWidthOrHeight));
                        break;
                }
            }
            canvas.scaleFactor = factor;
        }

        void IFrameUpdate.FrameUpdate() { Apply(); }
    }
}
