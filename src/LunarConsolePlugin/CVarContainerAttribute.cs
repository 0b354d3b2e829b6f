// Stand-in for the Lunar console's LunarConsolePlugin.CVarContainerAttribute: marks a class whose
// static CVar fields the console registers.
using System;

namespace LunarConsolePlugin
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CVarContainerAttribute : Attribute
    {
    }
}
