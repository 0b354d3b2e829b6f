/*
 * Records are built on whichever thread logs, appended to a shared queue under QueueLock, and
 * drained by one background thread that takes the whole queue and hands it to every target as a
 * batch. Flush and the writer thread both drain under WriteLock, so batches reach the targets one
 * at a time and in order. The static constructor subscribes to the engine's threaded log callback,
 * so engine messages are captured only from the first use of LogManager on.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using ZENRIVAN.Logs.Infrastructure;
using ZENRIVAN.Logs.Utils;
using UnityEngine;

namespace ZENRIVAN.Logs.Unity
{
    /// <summary>
    /// Collects everything written through the engine's Debug (from any thread) and hands it to
    /// the added log targets in batches on a background thread, so logging never waits on a file
    /// or a device. LoggerLoadingNotifier reports how many records wait.
    /// </summary>
    public static class LogManager
    {
        /// <summary>
        /// Queue lengths at which LoggerLoadingNotifier reports High and Critical; for example, 600
        /// waiting records give High and 5000 give Critical.
        /// </summary>
        private const int HighLoadThreshold = 512;
        private const int CriticalLoadThreshold = 4096;

        private static readonly object QueueLock = new object();
        private static readonly object WriteLock = new object();
        private static readonly List<LogInfo> Queue = new List<LogInfo>();
        private static readonly List<ILogTarget> Targets = new List<ILogTarget>();
        private static readonly Thread WriterThread;

        static LogManager()
        {
            LoggerLoadingNotifier = new LoadingNotifier(HighLoadThreshold, CriticalLoadThreshold);
            // The threaded callback can be raised on any thread, which is why Log only locks
            // briefly and queues.
            Application.logMessageReceivedThreaded += OnLogMessageReceived;

            // Being a background thread, it doesn't keep the process alive at exit; records still
            // queued then reach targets only if Flush runs first.
            WriterThread = new Thread(WriteLoop) {Name = "Log writer", IsBackground = true};
            WriterThread.Start();
        }

        public static LoadingNotifier LoggerLoadingNotifier { get; private set; }

        public static void AddLogTarget(ILogTarget logTarget)
        {
            if (logTarget == null)
                throw new ArgumentNullException("logTarget");

            lock (Targets)
            {
                // Adding the same target twice keeps a single entry.
                if (!Targets.Contains(logTarget))
                    Targets.Add(logTarget);
            }
        }

        public static void RemoveLogTarget(ILogTarget logTarget)
        {
            // Flushing first lets the target receive everything logged before its removal.
            Flush();
            lock (Targets)
                Targets.Remove(logTarget);
        }

        public static void Log(LogLevel logLevel, string message, string stackTrace = null)
        {
            // Game time and frame are the values UnityTimeSingletoneBehavior sampled on its last
            // update, which can be read from any thread.
            var logInfo = new LogInfo(logLevel, message, stackTrace, DateTime.Now,
                UnityTimeSingletoneBehavior.GameTime, UnityTimeSingletoneBehavior.FrameCount, Thread.CurrentThread.ManagedThreadId);

            int pending;
            lock (QueueLock)
            {
                Queue.Add(logInfo);
                pending = Queue.Count;
                // Wakes the writer thread if it is waiting on an empty queue.
                Monitor.Pulse(QueueLock);
            }

            LoggerLoadingNotifier.Update(pending);
        }

        /// <summary>
        /// Writes everything queued so far before returning.
        /// </summary>
        public static void Flush()
        {
            lock (WriteLock)
                WritePending();
        }

        private static void OnLogMessageReceived(string condition, string stackTrace, LogType type)
        {
            Log(type.GetLogLevel(), condition, stackTrace);
        }

        private static void WriteLoop()
        {
            while (true)
            {
                lock (QueueLock)
                {
                    // Waits at most one second; if the queue is still empty, WritePending returns
                    // at once and the loop waits again.
                    if (Queue.Count == 0)
                        Monitor.Wait(QueueLock, 1000);
                }

                lock (WriteLock)
                    WritePending();
            }
        }

        private static void WritePending()
        {
            List<LogInfo> batch;
            lock (QueueLock)
            {
                if (Queue.Count == 0)
                    return;

                // Copying and clearing under QueueLock means loggers never wait while targets
                // write.
                batch = new List<LogInfo>(Queue);
                Queue.Clear();
            }

            ILogTarget[] targets;
            // A snapshot, so targets added or removed while writing don't change who gets this
            // batch.
            lock (Targets)
                targets = Targets.ToArray();

            foreach (var target in targets)
            {
                try
                {
                    target.Log(batch);
                }
                catch (Exception exception)
                {
                    // Not sent through Debug: a failing target would log about itself forever.
                    Console.Error.WriteLine("Log target {0} failed: {1}", target.GetType().Name, exception);
                }
            }

            LoggerLoadingNotifier.Update(0);
        }
    }
}
