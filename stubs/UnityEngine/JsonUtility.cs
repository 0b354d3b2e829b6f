// Stand-in for the game engine's UnityEngine.JsonUtility: JSON of serialized fields (no registry serves the engine).
using System;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint }))
                {
                    w.WriteStartObject();
                    foreach (var f in SerializedData.Fields(obj.GetType()))
                    {
                        w.WritePropertyName(f.Name);
                        SerializedData.Write(w, f.GetValue(obj), f.FieldType);
                    }
                    w.WriteEndObject();
                }
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            var obj = SerializedData.New(type);
            using (var doc = JsonDocument.Parse(json)) SerializedData.Fill(obj, doc.RootElement, null);
            return obj;
        }
    }
}
