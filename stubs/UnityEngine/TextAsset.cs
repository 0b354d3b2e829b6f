// Stand-in for the game engine's UnityEngine.TextAsset: a text or binary resource (no registry serves the engine).
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] _bytes;

        public TextAsset() : this("") { }
        public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }

        public string text { get { return Encoding.UTF8.GetString(_bytes); } }
        public byte[] bytes { get { return (byte[])_bytes.Clone(); } }

        public override string ToString() { return text; }
    }
}
