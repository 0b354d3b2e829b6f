// Stand-in for the game engine's object copying behind Object.Instantiate (no registry serves the engine):
// a deep copy of a GameObject tree and its components' serialized fields, references inside the tree remapped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Copies a GameObject tree in two passes between EngineLoop.BeginDefer and EndDefer:
    /// CreateTree builds the new objects and empty components, skipping destroyed ones and
    /// recording each original-to-copy pair in a reference-keyed map, then every component's fields
    /// are copied with CopyValue swapping any mapped reference for its copy, so links inside the
    /// tree point into the clone while links outside it stay shared. Components are reported to
    /// EngineLoop only after all fields are set. An original that is neither GameObject nor
    /// Component goes through CloneAsset instead.
    /// </summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> EngineFieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Transform TransformOf(Object o)
        {
            if (o is GameObject go) return go.transform;
            if (o is Component c && c.gameObject != null) return c.transform;
            return null;
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(original, null) || original._destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var root = original as GameObject ?? (original as Component)?.gameObject;
            if (root == null) return CloneAsset(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            EngineLoop.BeginDefer();
            try
            {
                var copy = CreateTree(root, map, null);
                copy.name = root.name + "(Clone)";
                foreach (var pair in map.ToArray())
                    if (pair.Key is Component oc) CopyComponent(oc, (Component)pair.Value, map);
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
                foreach (var c in Walk(copy).SelectMany(g => g._components)) EngineLoop.ComponentAdded(c);
                return (Object)map[original];
            }
            finally
            {
                EngineLoop.EndDefer();
            }
        }

        private static IEnumerable<GameObject> Walk(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform._children.ToArray())
                foreach (var g in Walk(child.gameObject)) yield return g;
        }

        private static GameObject CreateTree(GameObject source, Dictionary<object, object> map, Transform parent)
        {
            var go = new GameObject(source.name, source.transform is RectTransform, SceneManagement.SceneManager.BuildingScene);
            go._activeSelf = source._activeSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            go.isStatic = source.isStatic;
            map[source] = go;
            map[source.transform] = go.transform;
            if (parent != null)
            {
                go.transform._parent = parent;
                parent._children.Add(go.transform);
            }
            foreach (var c in source._components.Skip(1))
            {
                if (c._destroyed) continue;
                var nc = (Component)SerializedData.New(c.GetType());
                go.AddComponentSilently(nc);
                map[c] = nc;
            }
            foreach (var child in source.transform._children) CreateTree(child.gameObject, map, go.transform);
            return go;
        }

        private static void CopyComponent(Component from, Component to, Dictionary<object, object> map)
        {
            if (from is Transform ft)
            {
                var tt = (Transform)to;
                tt.localPosition = ft.localPosition;
                tt.localRotation = ft.localRotation;
                tt.localScale = ft.localScale;
                if (ft is RectTransform fr) ((RectTransform)tt).CopyLayout(fr);
                return;
            }
            if (from is Behaviour fb) ((Behaviour)to).SetEnabledSilently(fb.enabled);
            CopyFields(from, to, map);
        }

        private static Object CloneAsset(Object original)
        {
            var copy = (Object)SerializedData.New(original.GetType());
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.name = original.name + "(Clone)";
            if (copy is ScriptableObject so) so.Enable();
            return copy;
        }

        internal static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (var f in FieldsToCopy(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static FieldInfo[] FieldsToCopy(Type type)
        {
            FieldInfo[] cached;
            if (EngineFieldCache.TryGetValue(type, out cached)) return cached;
            var list = new List<FieldInfo>(SerializedData.Fields(type));
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (!SerializedData.IsEngineType(t) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                    || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && !list.Contains(f)) list.Add(f);
            }
            cached = list.ToArray();
            EngineFieldCache[type] = cached;
            return cached;
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            object mapped;
            if (map.TryGetValue(value, out mapped)) return mapped;
            var type = value.GetType();
            if (value is Object || value is string || type.IsPrimitive || type.IsEnum || value is Delegate) return value;
            if (value is Array arr)
            {
                var copy = (Array)arr.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (value is IDictionary dict && type.IsGenericType)
            {
                var copy = (IDictionary)Activator.CreateInstance(type);
                foreach (DictionaryEntry e in dict) copy[e.Key] = CopyValue(e.Value, map);
                return copy;
            }
            if (type.IsValueType && (!type.IsSerializable || SerializedData.IsEngineType(type))) return value;
            if (!type.IsValueType && !type.IsSerializable && !SerializedData.IsEngineType(type)) return value;
            var clone = SerializedData.New(type);
            if (!type.IsValueType) map[value] = clone;
            CopyFields(value, clone, map);
            return clone;
        }
    }
}
