// Stand-in for the game engine's UnityEngine.Shader: a named shader, property ids and global values; nothing
// is compiled or drawn (no registry serves the engine).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> Ids = new Dictionary<string, int>();
        private static readonly List<string> Names = new List<string>();
        private static readonly Dictionary<string, Shader> Found = new Dictionary<string, Shader>();
        internal static readonly Dictionary<int, object> Globals = new Dictionary<int, object>();

        /// <summary>
        /// Settable here, unlike Unity, where a shader's render queue is read-only.
        /// </summary>
        public int renderQueue { get; set; } = 2000;

        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        public static int PropertyToID(string name)
        {
            lock (Ids)
            {
                int id;
                if (Ids.TryGetValue(name, out id)) return id;
                id = Names.Count + 1;
                Names.Add(name);
                Ids[name] = id;
                return id;
            }
        }

        internal static string NameOf(int id) { lock (Ids) return id > 0 && id <= Names.Count ? Names[id - 1] : null; }

        public static Shader Find(string name)
        {
            Shader s;
            // Any name gives a shader, made on the first call and reused after, unlike Unity,
            // which returns null for a shader it cannot find.
            if (!Found.TryGetValue(name, out s)) Found[name] = s = new Shader { name = name };
            return s;
        }

        public static void SetGlobalFloat(string name, float value) { Globals[PropertyToID(name)] = value; }
        public static void SetGlobalFloat(int nameID, float value) { Globals[nameID] = value; }
        public static void SetGlobalInt(string name, int value) { Globals[PropertyToID(name)] = (float)value; }
        public static void SetGlobalInt(int nameID, int value) { Globals[nameID] = (float)value; }
        public static void SetGlobalVector(string name, Vector4 value) { Globals[PropertyToID(name)] = value; }
        public static void SetGlobalVector(int nameID, Vector4 value) { Globals[nameID] = value; }
        public static void SetGlobalColor(string name, Color value) { Globals[PropertyToID(name)] = value; }
        public static void SetGlobalColor(int nameID, Color value) { Globals[nameID] = value; }
        public static void SetGlobalTexture(string name, Texture value) { Globals[PropertyToID(name)] = value; }
        public static void SetGlobalTexture(int nameID, Texture value) { Globals[nameID] = value; }
        public static void SetGlobalMatrix(string name, Matrix4x4 value) { Globals[PropertyToID(name)] = value; }
        public static void SetGlobalMatrix(int nameID, Matrix4x4 value) { Globals[nameID] = value; }

        public static void EnableKeyword(string keyword) { GlobalKeywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { GlobalKeywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return GlobalKeywords.Contains(keyword); }

        private static readonly HashSet<string> GlobalKeywords = new HashSet<string>();
    }
}
