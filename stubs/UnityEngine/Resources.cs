// Stand-in for the game engine's UnityEngine.Resources (no registry serves the engine): loads the game's data from
// the Resources folder (Application.ResourcesRoot, by default "Resources" beside the running program):
//   <path>.prefab.json  a prefab: {"name", "active", "layer", "tag", "rect", "position", "rotation" (euler), "scale",
//                       "components": [{"$type": "Full.Type.Name", "$enabled": true, <serialized fields>...}],
//                       "children": [<same form>...]}
//   <path>.json         a ScriptableObject (or other asset, e.g. a RuntimeAnimatorController) of the asked type
//                       (or the one named by "$type"), its serialized fields
//   <path>.txt/.bytes   a TextAsset
// A missing sprite, texture, material, shader, mesh, clip or font is a blank placeholder named after the path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, Object> Loaded = new Dictionary<string, Object>();
        private static readonly Dictionary<string, Type> TypesByName = new Dictionary<string, Type>();

        private static readonly Type[] Placeholders =
        {
            typeof(Sprite), typeof(Texture), typeof(Texture2D), typeof(Material), typeof(Shader), typeof(Mesh),
            typeof(AnimationClip), typeof(AudioClip), typeof(Font), typeof(RuntimeAnimatorController), typeof(RenderTexture)
        };

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            var type = systemTypeInstance ?? typeof(Object);
            var key = Application.ResourcesRoot + "|" + path + "|" + type.FullName;
            Object found;
            if (Loaded.TryGetValue(key, out found) && found) return found;
            found = Find(path, type);
            if (found != null)
            {
                found.ResourcePath = path;
                Loaded[key] = found;
            }
            return found;
        }

        private static string File(string path, string ext)
        {
            var full = Path.Combine(Application.ResourcesRoot, path + ext);
            return System.IO.File.Exists(full) ? full : null;
        }

        private static Object Find(string path, Type type)
        {
            string file;
            bool wantsPrefab = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object);
            if (wantsPrefab && (file = File(path, ".prefab.json")) != null)
            {
                var go = Prefabs.Load(file, path);
                return type == typeof(GameObject) || type == typeof(Object) ? go : go.GetComponent(type);
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                foreach (var ext in new[] { ".txt", ".bytes", ".json", ".xml", ".csv" })
                    if ((file = File(path, ext)) != null && (type == typeof(TextAsset) || ext != ".json"))
                        return new TextAsset(System.IO.File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            if ((file = File(path, ".json")) != null && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(TextAsset))
            {
                using (var doc = JsonDocument.Parse(System.IO.File.ReadAllText(file), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }))
                {
                    var actual = type;
                    JsonElement named;
                    if (doc.RootElement.TryGetProperty("$type", out named)) actual = TypeByName(named.GetString()) ?? type;
                    if (actual.IsAbstract || !typeof(Object).IsAssignableFrom(actual) || actual == typeof(Object)) return null;
                    var asset = (Object)SerializedData.New(actual);
                    asset.name = Path.GetFileName(path);
                    asset.ResourcePath = path;
                    Loaded[path + "|" + type.FullName] = asset;
                    SerializedData.Fill(asset, doc.RootElement, new SerializedData.Context());
                    if (asset is ScriptableObject so) so.Enable();
                    return asset;
                }
            }
            // Unity gives null for a missing asset; here the listed types instead get a fresh,
            // uncached blank, and asking for Texture yields a Texture2D.
            foreach (var p in Placeholders)
                if (type == p || (type.IsAssignableFrom(p) && p == typeof(Texture2D) && type != typeof(Object)))
                {
                    var placeholder = (Object)SerializedData.New(p == typeof(Texture) ? typeof(Texture2D) : p);
                    placeholder.name = Path.GetFileName(path);
                    return placeholder;
                }
            return null;
        }

        internal static Type TypeByName(string name)
        {
            Type t;
            if (TypesByName.TryGetValue(name, out t)) return t;
            t = Type.GetType(name);
            if (t == null)
            {
                var all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
                {
                    try { return a.GetTypes(); } catch (System.Reflection.ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
                }).ToArray();
                t = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name && typeof(Object).IsAssignableFrom(x))
                    ?? all.FirstOrDefault(x => x.Name == name);
            }
            TypesByName[name] = t;
            return t;
        }
    }
}
