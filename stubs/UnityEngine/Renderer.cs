// Stand-in for the game engine's UnityEngine.Renderer: keeps its materials and settings; draws nothing (no registry serves the engine).
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material[] _sharedMaterials = new Material[0];
        private bool _instanced;
        private bool _enabled = true;

        public bool enabled { get { return _enabled; } set { _enabled = value; } }
        /// <summary>
        /// Visibility here is just enabled plus active in hierarchy; in Unity it means some camera
        /// actually sees the renderer.
        /// </summary>
        public bool isVisible { get { return _enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);
        public int realtimeLightmapIndex { get; set; } = -1;
        public Vector4 realtimeLightmapScaleOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

        /// <summary>
        /// Always a zero-size box at the transform's position, where Unity gives the world-space
        /// bounds of what is drawn.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public Material sharedMaterial
        {
            get { return _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null; }
            set
            {
                if (_sharedMaterials.Length == 0) _sharedMaterials = new Material[1];
                _sharedMaterials[0] = value;
                _instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])_sharedMaterials.Clone(); }
            set { _sharedMaterials = (Material[])(value ?? new Material[0]).Clone(); _instanced = false; }
        }

        public Material material
        {
            get { return materials.FirstOrDefault(); }
            set { sharedMaterial = value; _instanced = true; }
        }

        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    _sharedMaterials = _sharedMaterials.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
                    _instanced = true;
                }
                return (Material[])_sharedMaterials.Clone();
            }
            set { sharedMaterials = value; _instanced = true; }
        }

        [System.NonSerialized]
        private MaterialPropertyBlock _block;

        public void SetPropertyBlock(MaterialPropertyBlock properties) { _block = properties == null ? null : properties.Copy(); }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.Clear();
            if (_block != null) dest.CopyFrom(_block);
        }
    }
}
