/*
 * Predicate over MethodInfo used to filter method listings.
 */
using System.Reflection;
using LunarConsolePluginInternal;

namespace LunarConsolePluginInternal
{
    public delegate bool ListMethodsFilter( MethodInfo method );
}
