/*
 * Invokes delegates of zero to four arguments only when they are non-null, so events with no
 * subscribers can be raised without a null check at each call site.
 */
using System;

namespace Aftermath.Client.Core.Utilities
{
    public static class ActionExtensions
    {
        public static void SafeInvoke(this Action e)
        {
            // The null-conditional operator skips the call when e is null; exceptions thrown by
            // handlers still propagate.
            e?.Invoke();
        }

        public static void SafeInvoke<T>(this Action<T> e, T arg)
        {
            e?.Invoke(arg);
        }

        public static void SafeInvoke<T1, T2>(this Action<T1, T2> e, T1 arg1, T2 arg2)
        {
            e?.Invoke(arg1, arg2);
        }

        public static void SafeInvoke<T1, T2, T3>(this Action<T1, T2, T3> e, T1 arg1, T2 arg2, T3 arg3)
        {
            e?.Invoke(arg1, arg2, arg3);
        }

        public static void SafeInvoke<T1, T2, T3, T4>(this Action<T1, T2, T3, T4> e, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            e?.Invoke(arg1, arg2, arg3, arg4);
        }
    }
}
