using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZENRIVAN.Logs.Infrastructure;

namespace ZENRIVAN.Logs.Utils
{
    /// <summary>
    /// Log files live in "&lt;dataPath&gt;/Logs", one per run, named after the time it started.
    /// Only the newest ones are kept.
    /// </summary>
    public static class LogFilesManager
    {
        public const string LogsFolderName = "Logs";
        public const string LogFilePrefix = "log_";
        public const string LogFileExtension = ".txt";

        public static string GetLogsFolder(string dataPath)
        {
            return Path.Combine(dataPath, LogsFolderName);
        }

        /// <summary>
        /// The log files, newest first (by last write, then by name).
        /// </summary>
        public static List<string> GetLogFiles(string dataPath)
        {
            var folder = new DirectoryInfo(GetLogsFolder(dataPath));
            if (!folder.Exists)
                return new List<string>();

            return folder.GetFiles(LogFilePrefix + "*" + LogFileExtension)
                .OrderByDescending(file => file.LastWriteTimeUtc)
                .ThenByDescending(file => file.Name, StringComparer.Ordinal)
                .Select(file => file.FullName)
                .ToList();
        }

        /// <summary>
        /// Deletes all log files but the newest keepCount.
        /// </summary>
        public static void ClearLogFiles(string dataPath, int keepCount)
        {
            var files = GetLogFiles(dataPath);
            for (int i = Math.Max(0, keepCount); i < files.Count; i++)
            {
                try
                {
                    File.Delete(files[i]);
                }
                catch (IOException)
                {
                    // Still open by another run: it goes next time.
                }
            }
        }

        /// <summary>
        /// Starts a new log file, leaving at most maxFilesCount files with it.
        /// </summary>
        public static ILogTarget GetLogFilesTarget(string dataPath, int maxFilesCount)
        {
            ClearLogFiles(dataPath, maxFilesCount - 1);

            var baseName = LogFilePrefix + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss-fff");
            var filePath = Path.Combine(GetLogsFolder(dataPath), baseName + LogFileExtension);
            for (int i = 1; File.Exists(filePath); i++)
                filePath = Path.Combine(GetLogsFolder(dataPath), string.Format("{0}_{1}{2}", baseName, i, LogFileExtension));

            return new LogFileTarget(filePath);
        }
    }
}
