// Stand-in for the Lunar console's LunarConsolePlugin.CVarValueRange: the slider range of a float
// console variable.
namespace LunarConsolePlugin
{
    public struct CVarValueRange
    {
        public static readonly CVarValueRange Undefined = new CVarValueRange(float.NaN, float.NaN);

        public readonly float min;
        public readonly float max;

        public CVarValueRange(float min, float max)
        {
            this.min = min;
            this.max = max;
        }

        public bool IsValid
        {
            get { return !float.IsNaN(min) && !float.IsNaN(max) && max > min; }
        }
    }
}
