/*
 * Builds a console container backed by the Android target, which serves as both registry delegate
 * and log target; trim is clamped to capacity, so Create(100, 512) uses trim 100.
 */
#region

using System;
using ZENRIVAN.Logs.Unity;

#endregion

namespace ZENRIVAN.Logs.Extensions.Lunar
{
    public class LunarLogTargetFactory
    {
        public static LunarTargetContainer Create(int capacity = 4096, int trim = 512)
        {
            trim = Math.Min(trim, capacity);

            AndroidLunarLogTarget androidLogTarget = new AndroidLunarLogTarget(capacity, trim);
            return new LunarTargetContainer(new LunarConsoleRegistry(), androidLogTarget, androidLogTarget);
        }
    }
}
