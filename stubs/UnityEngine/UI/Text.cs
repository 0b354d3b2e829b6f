// Stand-in for the game engine's UnityEngine.UI.Text: a graphic that holds a string (no registry serves the engine).
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";

        [SerializeField]
        private Font m_Font;

        [SerializeField]
        private int m_FontSize = 14;

        public virtual string text { get { return m_Text; } set { if (m_Text != (value ?? "")) { m_Text = value ?? ""; SetVerticesDirty(); } } }
        public Font font { get { return m_Font; } set { m_Font = value; SetAllDirty(); } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; SetVerticesDirty(); } }
        public float lineSpacing { get; set; } = 1f;
    }
}
