// Stand-in for the Lunar console's LunarConsolePlugin.LunarConsoleSettings: the settings sent to
// the native console as JSON. No caller sets any, so the defaults are all it holds.
using System;

namespace LunarConsolePlugin
{
    [Serializable]
    public class LunarConsoleSettings
    {
        public bool exceptionWarning = true;
        public bool transparentLogOverlay;
        public bool sortActions = true;
        public bool sortVariables = true;
    }
}
