// Stand-in for the game engine's UnityEngine.UI.Image: a graphic showing a sprite (no registry serves the engine).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }

        [SerializeField]
        private Sprite m_Sprite;

        [SerializeField]
        private Type m_Type;

        [SerializeField]
        private float m_FillAmount = 1f;

        [SerializeField]
        private bool m_PreserveAspect;

        private Sprite _overrideSprite;

        public Sprite sprite { get { return m_Sprite; } set { if (m_Sprite != value) { m_Sprite = value; SetAllDirty(); } } }
        public Sprite overrideSprite { get { return _overrideSprite != null ? _overrideSprite : m_Sprite; } set { _overrideSprite = value; SetAllDirty(); } }
        public Type type { get { return m_Type; } set { m_Type = value; SetVerticesDirty(); } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); SetVerticesDirty(); } }
        /// <summary>
        /// With no sprite this gives null, unlike Unity, which falls back to the material's texture
        /// or a white texture.
        /// </summary>
        public Texture mainTexture { get { return overrideSprite != null ? overrideSprite.texture : null; } }
    }
}
