// Stand-in for the game engine's UnityEngine.Material: a shader with property maps and keywords (no registry serves the engine).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        private Dictionary<int, float> _floats = new Dictionary<int, float>();
        private Dictionary<int, Vector4> _vectors = new Dictionary<int, Vector4>();
        private Dictionary<int, Color> _colors = new Dictionary<int, Color>();
        private Dictionary<int, Texture> _textures = new Dictionary<int, Texture>();
        private Dictionary<int, Vector2> _scales = new Dictionary<int, Vector2>();
        private Dictionary<int, Vector2> _offsets = new Dictionary<int, Vector2>();
        private Dictionary<int, Matrix4x4> _matrices = new Dictionary<int, Matrix4x4>();
        private List<string> _keywords = new List<string>();
        private Shader _shader;
        private int _renderQueue = -1;

        private Material() { }

        public Material(Shader shader)
        {
            _shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            _shader = source._shader;
            name = source.name;
            CopyPropertiesFromMaterial(source);
            _renderQueue = source._renderQueue;
        }

        private static readonly int MainTex = Shader.PropertyToID("_MainTex");
        private static readonly int MainColor = Shader.PropertyToID("_Color");

        public Shader shader { get { return _shader; } set { _shader = value; } }
        public int renderQueue { get { return _renderQueue >= 0 ? _renderQueue : _shader != null ? _shader.renderQueue : 2000; } set { _renderQueue = value; } }

        public Color color { get { return GetColor(MainColor); } set { SetColor(MainColor, value); } }
        public Texture mainTexture { get { return GetTexture(MainTex); } set { SetTexture(MainTex, value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale(MainTex); } set { SetTextureScale(MainTex, value); } }

        public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
        public void SetFloat(int nameID, float value) { _floats[nameID] = value; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public float GetFloat(int nameID) { float v; return _floats.TryGetValue(nameID, out v) ? v : 0f; }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetInt(int nameID, int value) { SetFloat(nameID, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public int GetInt(int nameID) { return (int)GetFloat(nameID); }

        public void SetVector(string name, Vector4 value) { SetVector(Shader.PropertyToID(name), value); }
        public void SetVector(int nameID, Vector4 value) { _vectors[nameID] = value; }
        public Vector4 GetVector(string name) { return GetVector(Shader.PropertyToID(name)); }
        public Vector4 GetVector(int nameID) { Vector4 v; return _vectors.TryGetValue(nameID, out v) ? v : (Vector4)GetColorOrZero(nameID); }

        public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
        public void SetColor(int nameID, Color value) { _colors[nameID] = value; }
        public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
        public Color GetColor(int nameID) { Color c; return _colors.TryGetValue(nameID, out c) ? c : (_vectors.TryGetValue(nameID, out var v) ? (Color)v : Color.white); }
        private Color GetColorOrZero(int nameID) { Color c; return _colors.TryGetValue(nameID, out c) ? c : Color.clear; }

        public void SetTexture(string name, Texture value) { SetTexture(Shader.PropertyToID(name), value); }
        public void SetTexture(int nameID, Texture value) { _textures[nameID] = value; }
        public Texture GetTexture(string name) { return GetTexture(Shader.PropertyToID(name)); }
        public Texture GetTexture(int nameID) { Texture t; return _textures.TryGetValue(nameID, out t) ? t : null; }

        public void SetTextureScale(string name, Vector2 value) { _scales[Shader.PropertyToID(name)] = value; }
        public void SetTextureScale(int nameID, Vector2 value) { _scales[nameID] = value; }
        public Vector2 GetTextureScale(string name) { return GetTextureScale(Shader.PropertyToID(name)); }
        public Vector2 GetTextureScale(int nameID) { Vector2 v; return _scales.TryGetValue(nameID, out v) ? v : Vector2.one; }
        public void SetTextureOffset(string name, Vector2 value) { _offsets[Shader.PropertyToID(name)] = value; }
        public void SetTextureOffset(int nameID, Vector2 value) { _offsets[nameID] = value; }
        public Vector2 GetTextureOffset(string name) { return GetTextureOffset(Shader.PropertyToID(name)); }
        public Vector2 GetTextureOffset(int nameID) { Vector2 v; return _offsets.TryGetValue(nameID, out v) ? v : Vector2.zero; }

        public void SetMatrix(string name, Matrix4x4 value) { _matrices[Shader.PropertyToID(name)] = value; }
        public void SetMatrix(int nameID, Matrix4x4 value) { _matrices[nameID] = value; }

        public bool HasProperty(string name) { return HasProperty(Shader.PropertyToID(name)); }

        /// <summary>
        /// True only for a property already set on this material, not counting texture scale or
        /// offset; Unity asks the shader whether it declares the property, so a new material here
        /// reports false for every name.
        /// </summary>
        public bool HasProperty(int nameID)
        {
            return _floats.ContainsKey(nameID) || _vectors.ContainsKey(nameID) || _colors.ContainsKey(nameID) || _textures.ContainsKey(nameID) || _matrices.ContainsKey(nameID);
        }

        public void EnableKeyword(string keyword) { if (!_keywords.Contains(keyword)) _keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { _keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return _keywords.Contains(keyword); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            _floats = new Dictionary<int, float>(mat._floats);
            _vectors = new Dictionary<int, Vector4>(mat._vectors);
            _colors = new Dictionary<int, Color>(mat._colors);
            _textures = new Dictionary<int, Texture>(mat._textures);
            _scales = new Dictionary<int, Vector2>(mat._scales);
            _offsets = new Dictionary<int, Vector2>(mat._offsets);
            _matrices = new Dictionary<int, Matrix4x4>(mat._matrices);
            _keywords = mat._keywords.ToList();
        }
    }
}
