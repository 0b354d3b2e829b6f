/*
 * Creates backdated log files in a temporary data folder. The tests check how LogFilesManager
 * prunes them and how many it keeps when it starts a new log file. They also check that Unity
 * Debug output reaches that file through LogManager.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using ZENRIVAN.Logs.Infrastructure;
using ZENRIVAN.Logs.Unity;
using ZENRIVAN.Logs.Utils;

namespace Tests.Res
{
    [Collection("Engine")]
    public class LogFilesTests : IDisposable
    {
        /// <summary>
        /// The folder is unique per instance and deleted in Dispose. Log files go into its Logs
        /// subfolder.
        /// </summary>
        private readonly string _dataPath = Path.Combine(Path.GetTempPath(), "res-logs-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_dataPath))
                Directory.Delete(_dataPath, true);
        }

        /// <summary>
        /// The write time is pushed back so files can be ordered by age, with a larger minutesAgo
        /// meaning an older file.
        /// </summary>
        private string MakeOldLog(string name, int minutesAgo)
        {
            var folder = Path.Combine(_dataPath, "Logs");
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, name);
            File.WriteAllText(path, name);
            File.SetLastWriteTimeUtc(path, DateTime.UtcNow.AddMinutes(-minutesAgo));
            return path;
        }

        [Fact]
        public void ClearingAndStartingAFileKeepsOnlyTheNewestLogs()
        {
            var oldest = MakeOldLog("log_a.txt", 30);
            var older = MakeOldLog("log_b.txt", 20);
            var newest = MakeOldLog("log_c.txt", 10);
            var other = MakeOldLog("notes.txt", 40);

            // Clearing down to 1 keeps log_c, the newest. Starting a target with a limit of 2 then
            // adds a new file, giving the two logs counted below. notes.txt is neither removed nor
            // counted.
            LogFilesManager.ClearLogFiles(_dataPath, 1);
            var target = LogFilesManager.GetLogFilesTarget(_dataPath, 2);
            try
            {
                Assert.False(File.Exists(oldest));
                Assert.False(File.Exists(older));
                Assert.True(File.Exists(newest));
                Assert.True(File.Exists(other));

                var logs = LogFilesManager.GetLogFiles(_dataPath);
                Assert.Equal(2, logs.Count);
                Assert.Contains(newest, logs);

                var fileTarget = Assert.IsType<LogFileTarget>(target);
                // The target writes to a new file rather than to the newest existing one.
                Assert.NotEqual(newest, fileTarget.FilePath);
            }
            finally
            {
                ((IDisposable) target).Dispose();
            }
        }

        [Fact]
        public void StartingAFileWithAFullFolderDropsTheOldestToMakeRoom()
        {
            MakeOldLog("log_a.txt", 30);
            var newer = MakeOldLog("log_b.txt", 20);
            var newest = MakeOldLog("log_c.txt", 10);

            // Three logs already fill a limit of 3, so starting a new file deletes log_a, the
            // oldest. That leaves log_b, log_c and the new file.
            var target = (LogFileTarget) LogFilesManager.GetLogFilesTarget(_dataPath, 3);
            // The target is disposed before the folder is listed, and FilePath is still read
            // afterwards.
            target.Dispose();

            var logs = LogFilesManager.GetLogFiles(_dataPath);
            Assert.Equal(3, logs.Count);
            Assert.Contains(newer, logs);
            Assert.Contains(newest, logs);
            Assert.Contains(target.FilePath, logs);
        }

        [Fact]
        public void MessagesWrittenThroughTheEngineDebugReachTheLogFile()
        {
            var target = (LogFileTarget) LogFilesManager.GetLogFilesTarget(_dataPath, 2);
            // Registering the target with LogManager routes Debug output to it.
            LogManager.AddLogTarget(target);
            try
            {
                var marker = "marker-" + Guid.NewGuid().ToString("N");
                UnityEngine.Debug.LogWarning(marker);
                // Flushed so the buffered line is on disk before the file is read.
                LogManager.Flush();

                var line = File.ReadAllLines(target.FilePath).Single(l => l.Contains(marker));
                Assert.Contains(LogLevel.Warning.ToString(), line);
            }
            finally
            {
                // Removed before disposal so that no later message goes to a closed target.
                LogManager.RemoveLogTarget(target);
                target.Dispose();
            }
        }
    }
}
