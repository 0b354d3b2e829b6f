// Stand-in for the Lunar console's LunarConsolePlugin.CVarRangeAttribute: the slider range of a
// float CVar field.
using System;

namespace LunarConsolePlugin
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CVarRangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;

        public CVarRangeAttribute(float min, float max)
        {
            this.min = min;
            this.max = max;
        }
    }
}
