// Stand-in for the game engine's prefab assets (no registry serves the engine): builds a GameObject tree from a
// <path>.prefab.json file (the form is described in Resources.cs). A prefab asset is never awake; Instantiate
// copies it into the running scene.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Prefabs
    {
        internal static GameObject Load(string file, string path)
        {
            using (var doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
            {
                var ctx = new SerializedData.Context();
                var root = Build(doc.RootElement, null, ctx, Path.GetFileName(path));
                ctx.Resolving = true;
                foreach (var deferred in ctx.Deferred) deferred();
                root.ResourcePath = path;
                return root;
            }
        }

        private static GameObject Build(JsonElement json, Transform parent, SerializedData.Context ctx, string defaultName)
        {
            JsonElement v;
            string name = json.TryGetProperty("name", out v) ? v.GetString() : defaultName;
            bool rect = json.TryGetProperty("rect", out v) && v.ValueKind == JsonValueKind.True;
            if (!rect && json.TryGetProperty("components", out v))
                foreach (var c in v.EnumerateArray())
                    if (c.TryGetProperty("$type", out var t) && t.GetString().EndsWith("RectTransform")) rect = true;
            var go = new GameObject(name, rect, default(SceneManagement.Scene));
            GameObject.Live.Remove(go);
            go._asset = true;
            if (ctx.PrefabRoot == null) ctx.PrefabRoot = go;
            if (json.TryGetProperty("active", out v)) go._activeSelf = v.ValueKind != JsonValueKind.False;
            if (json.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
            if (json.TryGetProperty("tag", out v)) go.tag = v.GetString();
            if (parent != null)
            {
                go.transform._parent = parent;
                parent._children.Add(go.transform);
            }
            var tr = go.transform;
            if (json.TryGetProperty("position", out v)) tr.localPosition = (Vector3)SerializedData.Read(typeof(Vector3), v, ctx);
            if (json.TryGetProperty("rotation", out v)) tr.localRotation = Quaternion.Euler((Vector3)SerializedData.Read(typeof(Vector3), v, ctx));
            if (json.TryGetProperty("scale", out v)) tr.localScale = (Vector3)SerializedData.Read(typeof(Vector3), v, ctx);
            if (json.TryGetProperty("components", out v))
            {
                foreach (var c in v.EnumerateArray())
                {
                    var typeName = c.GetProperty("$type").GetString();
                    var type = Resources.TypeByName(typeName);
                    // An unknown or non-component type is skipped after the warning and loading
                    // goes on, whereas Unity keeps an empty missing-script slot on the object.
                    if (type == null || !typeof(Component).IsAssignableFrom(type))
                    {
                        Debug.LogWarning("The referenced script (" + typeName + ") on prefab '" + name + "' is missing!");
                        continue;
                    }
                    Component comp;
                    if (typeof(Transform).IsAssignableFrom(type)) comp = go.transform;
                    else
                    {
                        comp = (Component)SerializedData.New(type);
                        go.AddComponentSilently(comp);
                    }
                    if (comp is Behaviour b && c.TryGetProperty("$enabled", out var en)) b.SetEnabledSilently(en.ValueKind != JsonValueKind.False);
                    SerializedData.Fill(comp, c, ctx);
                }
            }
            if (json.TryGetProperty("children", out v))
                foreach (var child in v.EnumerateArray()) Build(child, go.transform, ctx, "GameObject");
            return go;
        }
    }
}
