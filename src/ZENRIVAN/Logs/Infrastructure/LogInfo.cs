using System;

namespace ZENRIVAN.Logs.Infrastructure
{
    /// <summary>
    /// One log record: level, text, stack trace and when it was written (wall clock, game time,
    /// frame and thread).
    /// </summary>
    public class LogInfo
    {
        public LogInfo(LogLevel logLevel, string message, string stackTrace, DateTime time, float unityTime, int frameCount, int threadId)
        {
            LogLevel = logLevel;
            Message = message;
            StackTrace = stackTrace;
            Time = time;
            UnityTime = unityTime;
            FrameCount = frameCount;
            ThreadId = threadId;
        }

        public LogLevel LogLevel { get; private set; }
        public string Message { get; private set; }
        public string StackTrace { get; private set; }
        public DateTime Time { get; private set; }
        public float UnityTime { get; private set; }
        public int FrameCount { get; private set; }
        public int ThreadId { get; private set; }

        /// <summary>
        /// One line ("2024-01-02 10:11:12.345 [f:120 t:5.50 th:1] Error: text"), followed by the
        /// stack trace when there is one.
        /// </summary>
        public override string ToString()
        {
            var line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [f:{1} t:{2:0.00} th:{3}] {4}: {5}",
                Time, FrameCount, UnityTime, ThreadId, LogLevel, Message);
            return string.IsNullOrEmpty(StackTrace) ? line : line + Environment.NewLine + StackTrace.TrimEnd();
        }
    }
}
