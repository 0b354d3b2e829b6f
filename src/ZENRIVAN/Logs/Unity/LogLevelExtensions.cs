/*
 * Converts between this library's levels and the engine's LogType in both directions, so records
 * from the engine and records sent to it share one scale.
 */
using ZENRIVAN.Logs.Infrastructure;
using UnityEngine;

namespace ZENRIVAN.Logs.Unity
{
    public static class LogLevelExtensions
    {
        public static LogType GetUnityLogType(this LogLevel logLevel)
        {
            switch (logLevel)
            {
                case LogLevel.Warning:
                    return LogType.Warning;
                case LogLevel.Error:
                    return LogType.Error;
                case LogLevel.Assert:
                    return LogType.Assert;
                case LogLevel.Exception:
                    return LogType.Exception;
                // Debug and Info both become LogType.Log.
                default:
                    return LogType.Log;
            }
        }

        public static LogLevel GetLogLevel(this LogType logType)
        {
            switch (logType)
            {
                case LogType.Warning:
                    return LogLevel.Warning;
                case LogType.Error:
                    return LogLevel.Error;
                case LogType.Assert:
                    return LogLevel.Assert;
                case LogType.Exception:
                    return LogLevel.Exception;
                // LogType.Log, and any other value, comes back as Info, so a Debug level passed to
                // the engine and read back returns as Info.
                default:
                    return LogLevel.Info;
            }
        }
    }
}
