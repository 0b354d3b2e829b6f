using System.Collections.Generic;

namespace ZENRIVAN.Logs.Infrastructure
{
    /// <summary>
    /// A destination of log records (console, file, crash reporter...).
    /// </summary>
    public interface ILogTarget
    {
        void Log(LogInfo formatedLog);
        void Log(List<LogInfo> formatedLogs);
    }
}
