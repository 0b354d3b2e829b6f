// Stand-in for the game engine's UnityEngine.MaterialPropertyBlock: per-renderer property values (no registry serves the engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<int, object> _values = new Dictionary<int, object>();

        internal void Clear() { _values.Clear(); }

        internal MaterialPropertyBlock Copy()
        {
            var copy = new MaterialPropertyBlock();
            copy.CopyFrom(this);
            return copy;
        }

        internal void CopyFrom(MaterialPropertyBlock other) { foreach (var p in other._values) _values[p.Key] = p.Value; }

        public void SetColor(int nameID, Color value) { _values[nameID] = value; }
    }
}
