/*
 * Lunar console delegates and enums: native message callbacks, a CVar change notice, CVar value
 * types, flags and gestures.
 */
using System.Collections.Generic;

namespace LunarConsolePlugin
{
    internal delegate void LunarConsoleNativeMessageCallback( string message );
    internal delegate void LunarConsoleNativeMessageHandler( IDictionary<string, string> data );

    /// <summary>
    /// Hidden and NoArchive are separate bits and can be combined; None is 0.
    /// </summary>
    public enum CFlags
    {
        None = 0,
        Hidden = 2,
        NoArchive = 4,
    }

    public delegate void CVarChangedDelegate( CVar cvar );

    public enum CVarType
    {
        Boolean,
        Integer,
        Float,
        String
    };

    public enum Gesture
    {
        None = 0,
        SwipeDown = 1
    }
}
