// Stand-in for the game engine's serializer (no registry serves the engine): which fields it keeps, how it reads them
// from JSON (used by JsonUtility, Resources and prefabs) and how it writes them back.
//
// A field is kept when it is an instance field, not readonly, not [NonSerialized], and public or [SerializeField].
// Engine types of this stand-in may be filled through their public settable properties too (e.g. Text.text).
// A field that refers to an engine object (Sprite, ScriptableObject, GameObject, a component...) holds a string:
// "@Child/Path" for an object inside the prefab being read ("@" alone is its root), otherwise a resource path.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.Serialization;

namespace UnityEngine
{
    internal static class SerializedData
    {
        private static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();
        private static readonly Assembly EngineAssembly = typeof(Object).Assembly;

        internal static bool IsEngineType(Type t) { return t.Assembly == EngineAssembly; }

        private static readonly HashSet<Type> Bases = new HashSet<Type>
        {
            typeof(object), typeof(ValueType), typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject)
        };

        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] cached;
            if (FieldCache.TryGetValue(type, out cached)) return cached;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && !Bases.Contains(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Auto-property backing fields are always skipped here, so [field:
                    // SerializeField] keeps nothing, unlike Unity, which serializes such a
                    // property.
                    if (f.IsInitOnly || f.IsNotSerialized || f.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!Serializable(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            cached = list.ToArray();
            FieldCache[type] = cached;
            return cached;
        }

        private static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays of arrays and lists of lists pass this check here, unlike Unity, whose
            // serializer keeps no nested collection.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
            if (t.IsGenericType && t.Namespace == "System.Collections.Generic") return false;
            return t.IsSerializable || t.IsDefined(typeof(SerializableAttribute), false) || IsEngineType(t);
        }

        // ---- reading ----

        internal sealed class Context
        {
            public GameObject PrefabRoot;
            public readonly List<Action> Deferred = new List<Action>();
            public bool Resolving;
        }

        internal static void Fill(object target, JsonElement json, Context ctx)
        {
            if (json.ValueKind != JsonValueKind.Object) return;
            var type = target.GetType();
            var fields = Fields(type);
            foreach (var prop in json.EnumerateObject())
            {
                if (prop.Name.StartsWith("$")) continue;
                var field = fields.FirstOrDefault(f => f.Name == prop.Name)
                            ?? fields.FirstOrDefault(f => f.GetCustomAttributes<FormerlySerializedAsAttribute>().Any(a => a.oldName == prop.Name));
                if (field != null)
                {
                    var f = field;
                    var value = prop.Value;
                    Assign(f.FieldType, value, ctx, v => f.SetValue(target, v));
                    continue;
                }
                var p = FindProperty(type, prop.Name);
                if (p != null)
                {
                    var value = prop.Value;
                    Assign(p.PropertyType, value, ctx, v => p.SetValue(target, v));
                }
            }
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (!IsEngineType(t)) continue;
                var p = t.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
                if (p != null && p.CanWrite && p.GetIndexParameters().Length == 0) return p;
            }
            return null;
        }

        private static void Assign(Type type, JsonElement value, Context ctx, Action<object> set)
        {
            if (RefersToPrefab(type, value, ctx))
            {
                ctx.Deferred.Add(() => set(Read(type, value, ctx)));
                return;
            }
            set(Read(type, value, ctx));
        }

        private static bool RefersToPrefab(Type type, JsonElement value, Context ctx)
        {
            if (ctx == null || ctx.PrefabRoot == null || ctx.Resolving) return false;
            if (value.ValueKind == JsonValueKind.String) return value.GetString().StartsWith("@");
            if (value.ValueKind == JsonValueKind.Array) return value.EnumerateArray().Any(e => RefersToPrefab(type, e, ctx));
            if (value.ValueKind == JsonValueKind.Object) return value.EnumerateObject().Any(p => RefersToPrefab(type, p.Value, ctx));
            return false;
        }

        internal static object Read(Type type, JsonElement value, Context ctx)
        {
            if (value.ValueKind == JsonValueKind.Null || value.ValueKind == JsonValueKind.Undefined)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type == typeof(string)) return value.ValueKind == JsonValueKind.String ? value.GetString() : value.GetRawText();
            if (type == typeof(bool)) return value.ValueKind == JsonValueKind.True || (value.ValueKind == JsonValueKind.Number && value.GetDouble() != 0);
            if (type.IsEnum)
            {
                if (value.ValueKind == JsonValueKind.String) return Enum.Parse(type, value.GetString(), true);
                return Enum.ToObject(type, value.GetInt64());
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                if (value.ValueKind == JsonValueKind.String)
                    return Convert.ChangeType(double.Parse(value.GetString(), CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
                if (type == typeof(char)) return (char)value.GetInt32();
                if (type == typeof(long)) return value.GetInt64();
                if (type == typeof(ulong)) return value.GetUInt64();
                return Convert.ChangeType(value.GetDouble(), type, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(type))
            {
                if (value.ValueKind != JsonValueKind.String) return null;
                return Resolve(value.GetString(), type, ctx);
            }
            if (type.IsArray)
            {
                var et = type.GetElementType();
                var items = value.ValueKind == JsonValueKind.Array ? value.EnumerateArray().ToArray() : new JsonElement[0];
                var arr = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(Read(et, items[i], ctx), i);
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = type.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(type);
                if (value.ValueKind == JsonValueKind.Array)
                    foreach (var e in value.EnumerateArray()) list.Add(Read(et, e, ctx));
                return list;
            }
            var obj = New(type);
            Fill(obj, value, ctx);
            return obj;
        }

        internal static object New(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            var ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        internal static Object Resolve(string path, Type type, Context ctx)
        {
            if (path.StartsWith("@"))
            {
                if (ctx == null || ctx.PrefabRoot == null) return null;
                var rel = path.Substring(1);
                var t = rel.Length == 0 ? ctx.PrefabRoot.transform : ctx.PrefabRoot.transform.Find(rel);
                if (t == null) return null;
                if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
                return t.gameObject.GetComponent(type);
            }
            return Resources.Load(path, type);
        }

        // ---- writing ----

        internal static void Write(Utf8JsonWriter w, object value, Type type)
        {
            if (value == null || (value is Object o && !o))
            {
                if (typeof(Object).IsAssignableFrom(type) || !type.IsValueType && type != typeof(string) && !type.IsArray && !(typeof(IList).IsAssignableFrom(type)))
                {
                    if (typeof(Object).IsAssignableFrom(type) || type == typeof(string)) { w.WriteNullValue(); return; }
                    value = New(type);
                }
                else if (type == typeof(string)) { w.WriteStringValue(""); return; }
                else { w.WriteStartArray(); w.WriteEndArray(); return; }
            }
            if (value is string s) { w.WriteStringValue(s); return; }
            if (value is bool b) { w.WriteBooleanValue(b); return; }
            if (value is Enum) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
            if (value is float f) { w.WriteNumberValue(f); return; }
            if (value is double d) { w.WriteNumberValue(d); return; }
            if (value is ulong ul) { w.WriteNumberValue(ul); return; }
            if (value is char c) { w.WriteNumberValue(c); return; }
            if (value.GetType().IsPrimitive || value is decimal) { w.WriteNumberValue(Convert.ToInt64(value)); return; }
            // An object with no resource path is written as null, unlike JsonUtility, which writes
            // the object's instance id.
            if (value is Object uo) { if (uo.ResourcePath != null) w.WriteStringValue(uo.ResourcePath); else w.WriteNullValue(); return; }
            if (value is IList list)
            {
                var et = type.IsArray ? type.GetElementType() : type.IsGenericType ? type.GetGenericArguments()[0] : typeof(object);
                w.WriteStartArray();
                foreach (var item in list) Write(w, item, et);
                w.WriteEndArray();
                return;
            }
            // Plain objects are written to any depth here, unlike Unity, whose serializer stops at
            // ten levels of nesting.
            w.WriteStartObject();
            foreach (var field in Fields(value.GetType()))
            {
                w.WritePropertyName(field.Name);
                Write(w, field.GetValue(value), field.FieldType);
            }
            w.WriteEndObject();
        }
    }
}
