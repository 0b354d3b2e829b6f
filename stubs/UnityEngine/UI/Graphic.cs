// Stand-in for the game engine's UnityEngine.UI.Graphic: a UI element with a colour whose mesh is rebuilt from
// OnPopulateMesh at the end of a frame in which it was marked dirty; nothing is drawn (no registry serves the engine).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    [DisallowMultipleComponent]
    [ExecuteInEditMode]
    public abstract class Graphic : UIBehaviour, IFrameUpdate
    {
        [SerializeField]
        private Color m_Color = Color.white;

        [SerializeField]
        private Material m_Material;

        [SerializeField]
        private bool m_RaycastTarget = true;

        [System.NonSerialized]
        private bool _verticesDirty = true;

        [System.NonSerialized]
        private Mesh _mesh;

        public virtual Color color { get { return m_Color; } set { if (m_Color != value) { m_Color = value; SetVerticesDirty(); } } }
        public virtual Material material { get { return m_Material; } set { m_Material = value; SetMaterialDirty(); } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        internal Mesh BuiltMesh { get { return _mesh; } }

        public virtual void SetAllDirty()
        {
            SetVerticesDirty();
            SetMaterialDirty();
        }

        public virtual void SetVerticesDirty() { _verticesDirty = true; }
        /// <summary>
        /// Empty body here; Unity queues the graphic for a material rebuild.
        /// </summary>
        public virtual void SetMaterialDirty() { }

        /// <summary>
        /// This always gives the raw rect, unlike Unity, which snaps it to pixels on a
        /// pixel-perfect canvas that is not in world space.
        /// </summary>
        public Rect GetPixelAdjustedRect() { return rectTransform != null ? rectTransform.rect : new Rect(0f, 0f, 0f, 0f); }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var r = GetPixelAdjustedRect();
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            SetAllDirty();
        }

        protected override void OnRectTransformDimensionsChange() { SetVerticesDirty(); }

        public virtual void Rebuild()
        {
            using (var vh = new VertexHelper())
            {
                OnPopulateMesh(vh);
                if (_mesh == null) _mesh = new Mesh { name = "UI Graphic" };
                vh.FillMesh(_mesh);
            }
            _verticesDirty = false;
        }

        void IFrameUpdate.FrameUpdate()
        {
            if (_verticesDirty) Rebuild();
        }
    }
}
