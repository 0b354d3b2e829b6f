using System;
using System.Collections.Generic;

namespace ZENRIVAN.NativeServices.Extensions.Crashlytics
{
    /// <summary>
    /// Crash reporting. No crash-reporting service runs here, so everything it is given (log
    /// lines, the user, non-fatal errors and crash requests) is recorded in memory, where it can be
    /// read back; in DebugMode each record is also written to the console.
    /// </summary>
    public static class Crashlytics
    {
        private static readonly object RecordsLock = new object();
        private static readonly List<string> LogRecords = new List<string>();
        private static readonly List<Exception> NonFatalRecords = new List<Exception>();
        private static string _userId;
        private static string _userName;
        private static int _crashCount;

        public static bool DebugMode { get; set; }

        public static string UserId
        {
            get { lock (RecordsLock) return _userId; }
        }

        public static string UserName
        {
            get { lock (RecordsLock) return _userName; }
        }

        public static int CrashCount
        {
            get { lock (RecordsLock) return _crashCount; }
        }

        public static List<string> Logs
        {
            get { lock (RecordsLock) return new List<string>(LogRecords); }
        }

        public static List<Exception> NonFatals
        {
            get { lock (RecordsLock) return new List<Exception>(NonFatalRecords); }
        }

        public static void Log(string message)
        {
            lock (RecordsLock)
                LogRecords.Add(message);
            Trace("log", message);
        }

        public static void SetUserId(string userId)
        {
            lock (RecordsLock)
                _userId = userId;
            Trace("user id", userId);
        }

        public static void SetUserName(string userName)
        {
            lock (RecordsLock)
                _userName = userName;
            Trace("user name", userName);
        }

        public static void ThrowNonFatal(Exception exception)
        {
            if (exception == null)
                throw new ArgumentNullException("exception");

            lock (RecordsLock)
                NonFatalRecords.Add(exception);
            Trace("non-fatal", exception.ToString());
        }

        /// <summary>
        /// Records the crash request; with no native reporter there is nothing to bring down.
        /// </summary>
        public static void Crash()
        {
            lock (RecordsLock)
                _crashCount++;
            Trace("crash", "requested");
        }

        private static void Trace(string what, string value)
        {
            if (DebugMode)
                Console.WriteLine("[Crashlytics] {0}: {1}", what, value);
        }
    }
}
