// Stand-in for the Lunar console's LunarConsolePluginInternal.Constants.
namespace LunarConsolePluginInternal
{
    public static class Constants
    {
        /// <summary>
        /// Version of this stand-in, reported to the native console on initialisation.
        /// </summary>
        public const string Version = "0.0.0-standin";
    }
}
