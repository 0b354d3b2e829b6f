using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

namespace Tests.Res
{
    /// <summary>
    /// Runs engine frames until a condition holds, giving background work (file reads, worker
    /// threads) wall-clock time between frames; false after the time limit.
    /// </summary>
    internal static class EnginePump
    {
        public static bool Until(Func<bool> done, int timeoutMilliseconds = 10000)
        {
            var stopwatch = Stopwatch.StartNew();
            while (!done())
            {
                if (stopwatch.ElapsedMilliseconds > timeoutMilliseconds)
                    return false;
                EngineLoop.Frame();
                Thread.Sleep(1);
            }
            return true;
        }
    }
}
