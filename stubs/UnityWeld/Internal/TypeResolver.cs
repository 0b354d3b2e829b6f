// Stand-in for UnityWeld's UnityWeld.Binding.Internal.TypeResolver: finds types by the names that
// bindings store (full or short), and the adapters named by bindings.
using System;
using System.Collections.Generic;

namespace UnityWeld.Binding.Internal
{
    public static class TypeResolver
    {
        private static readonly Dictionary<string, Type> Found = new Dictionary<string, Type>();

        /// <summary>
        /// Splits "Some.Type.Member" at its last dot; a name without a dot has no type part (null).
        /// </summary>
        public static void SplitMemberReference(string reference, out string typeName, out string memberName)
        {
            if (string.IsNullOrEmpty(reference))
            {
                throw new ArgumentException("Empty binding end point name");
            }

            var dot = reference.LastIndexOf('.');
            typeName = dot < 0 ? null : reference.Substring(0, dot);
            memberName = dot < 0 ? reference : reference.Substring(dot + 1);
        }

        /// <summary>
        /// True when the object's class, one of its base classes or one of its interfaces has the
        /// given full or short name.
        /// </summary>
        public static bool IsOfTypeNamed(object value, string typeName)
        {
            for (var type = value.GetType(); type != null; type = type.BaseType)
            {
                if (type.FullName == typeName || type.Name == typeName)
                {
                    return true;
                }
            }
            foreach (var type in value.GetType().GetInterfaces())
            {
                if (type.FullName == typeName || type.Name == typeName)
                {
                    return true;
                }
            }
            return false;
        }

        public static Type FindType(string typeName)
        {
            lock (Found)
            {
                Type found;
                if (Found.TryGetValue(typeName, out found))
                {
                    return found;
                }

                found = Type.GetType(typeName);
                if (found == null)
                {
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        found = assembly.GetType(typeName);
                        if (found != null)
                        {
                            break;
                        }
                    }
                }
                if (found == null)
                {
                    foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        Type[] types;
                        try
                        {
                            types = assembly.GetTypes();
                        }
                        catch (System.Reflection.ReflectionTypeLoadException e)
                        {
                            types = e.Types;
                        }
                        found = Array.Find(types, t => t != null && t.Name == typeName);
                        if (found != null)
                        {
                            break;
                        }
                    }
                }

                if (found != null)
                {
                    Found[typeName] = found;
                }
                return found;
            }
        }

        /// <summary>
        /// A new adapter of the named [Adapter] class, or null for an empty name.
        /// </summary>
        public static IAdapter CreateAdapter(string adapterTypeName)
        {
            if (string.IsNullOrEmpty(adapterTypeName))
            {
                return null;
            }

            var type = FindType(adapterTypeName);
            if (type == null || !typeof(IAdapter).IsAssignableFrom(type))
            {
                throw new InvalidOperationException("No adapter '" + adapterTypeName + "'");
            }
            return (IAdapter) Activator.CreateInstance(type);
        }
    }
}
