/*
 * Writes each record's ToString text as lines of a UTF-8 file and flushes at the end of every
 * call, so a whole batch reaches the file together. Once Dispose has run, later records are
 * dropped without error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using ZENRIVAN.Logs.Infrastructure;

namespace ZENRIVAN.Logs.Utils
{
    /// <summary>
    /// Appends log records as text lines to one file.
    /// </summary>
    public class LogFileTarget : ILogTarget, IDisposable
    {
        private readonly object _lock = new object();
        private StreamWriter _writer;

        public LogFileTarget(string filePath)
        {
            FilePath = filePath;
            // A bare file name has no directory part and is opened relative to the current
            // directory.
            var directory = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directory))
                Directory.CreateDirectory(directory);

            // Append keeps what earlier runs wrote to the same path; ReadWrite sharing lets other
            // readers open the file while it is being written.
            var stream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            // No byte-order mark, so appending to an existing file adds none in the middle of it.
            _writer = new StreamWriter(stream, new UTF8Encoding(false)) {AutoFlush = false};
        }

        public string FilePath { get; private set; }

        public void Log(LogInfo formatedLog)
        {
            // _lock orders writes with Dispose, so the writer is never used after it has been
            // closed.
            lock (_lock)
            {
                if (_writer == null)
                    return;

                _writer.WriteLine(formatedLog.ToString());
                _writer.Flush();
            }
        }

        public void Log(List<LogInfo> formatedLogs)
        {
            lock (_lock)
            {
                if (_writer == null)
                    return;

                for (int i = 0; i < formatedLogs.Count; i++)
                    _writer.WriteLine(formatedLogs[i].ToString());
                _writer.Flush();
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                if (_writer == null)
                    return;

                _writer.Dispose();
                _writer = null;
            }
        }
    }
}
