// Stand-in for the Lunar console's LunarConsolePluginInternal.ReflectionUtils (only the lookup of
// types that carry an attribute).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace LunarConsolePluginInternal
{
    public static class ReflectionUtils
    {
        /// <summary>
        /// Types of the assembly marked with T (not inherited). Types that fail to load are
        /// skipped.
        /// </summary>
        public static List<Type> FindAttributeTypes<T>(Assembly assembly) where T : Attribute
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types;
            }

            var result = new List<Type>();
            foreach (var type in types)
            {
                if (type != null && type.IsDefined(typeof(T), false))
                {
                    result.Add(type);
                }
            }
            return result;
        }
    }
}
