// Stand-in for the game engine's UnityEngine.PlayerPrefs: key/value settings kept in the file
// <Application.persistentDataPath>/PlayerPrefs.json (no registry serves the engine).
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly object Sync = new object();
        private static Dictionary<string, JsonElement> _values;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Forget() { lock (Sync) _values = null; }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, JsonElement>();
                if (File.Exists(FilePath))
                {
                    using (var doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                        foreach (var p in doc.RootElement.EnumerateObject()) _values[p.Name] = p.Value.Clone();
                }
                return _values;
            }
        }

        private static void Set(string key, object value)
        {
            lock (Sync)
            {
                Values[key] = JsonSerializer.SerializeToElement(value);
                // The file is written on each change, whereas Unity keeps changes in memory until
                // Save or quit.
                Save();
            }
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) { return GetInt(key, 0); }

        public static int GetInt(string key, int defaultValue)
        {
            lock (Sync)
            {
                JsonElement e;
                // Any whole JSON number counts, so SetFloat(k, 3f), saved as 3, reads back as 3
                // here; Unity returns the default when the stored type differs.
                return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out var i) ? i : defaultValue;
            }
        }

        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static float GetFloat(string key, float defaultValue)
        {
            lock (Sync)
            {
                JsonElement e;
                // An int key also reads back as a float here, unlike in Unity.
                return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
            }
        }

        public static string GetString(string key) { return GetString(key, ""); }

        public static string GetString(string key, string defaultValue)
        {
            lock (Sync)
            {
                JsonElement e;
                return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
            }
        }

        public static bool HasKey(string key) { lock (Sync) return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            lock (Sync)
            {
                if (Values.Remove(key)) Save();
            }
        }

        public static void DeleteAll()
        {
            lock (Sync)
            {
                Values.Clear();
                Save();
            }
        }

        public static void Save()
        {
            lock (Sync)
            {
                if (_values == null) return;
                File.WriteAllText(FilePath, JsonSerializer.Serialize(_values));
            }
        }
    }
}
