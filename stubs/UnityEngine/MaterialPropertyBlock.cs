// Stand-in for the game engine's UnityEngine.MaterialPropertyBlock: per-renderer property values (no registry serves the engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<int, object> _values = new Dictionary<int, object>();

        public bool isEmpty { get { return _values.Count == 0; } }

        public void Clear() { _values.Clear(); }

        internal MaterialPropertyBlock Copy()
        {
            var copy = new MaterialPropertyBlock();
            copy.CopyFrom(this);
            return copy;
        }

        internal void CopyFrom(MaterialPropertyBlock other) { foreach (var p in other._values) _values[p.Key] = p.Value; }

        public void SetFloat(string name, float value) { _values[Shader.PropertyToID(name)] = value; }
        public void SetFloat(int nameID, float value) { _values[nameID] = value; }
        public void SetVector(string name, Vector4 value) { _values[Shader.PropertyToID(name)] = value; }
        public void SetVector(int nameID, Vector4 value) { _values[nameID] = value; }
        public void SetColor(string name, Color value) { _values[Shader.PropertyToID(name)] = value; }
        public void SetColor(int nameID, Color value) { _values[nameID] = value; }
        public void SetTexture(string name, Texture value) { _values[Shader.PropertyToID(name)] = value; }
        public void SetTexture(int nameID, Texture value) { _values[nameID] = value; }
        public void SetMatrix(int nameID, Matrix4x4 value) { _values[nameID] = value; }

        public float GetFloat(int nameID) { object v; return _values.TryGetValue(nameID, out v) && v is float f ? f : 0f; }
        public float GetFloat(string name) { return GetFloat(Shader.PropertyToID(name)); }
        public Vector4 GetVector(int nameID) { object v; return _values.TryGetValue(nameID, out v) && v is Vector4 f ? f : Vector4.zero; }
        public Color GetColor(int nameID) { object v; return _values.TryGetValue(nameID, out v) && v is Color c ? c : Color.clear; }
        public Texture GetTexture(int nameID) { object v; return _values.TryGetValue(nameID, out v) ? v as Texture : null; }
    }
}
