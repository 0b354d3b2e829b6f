/*
 * Runs queued actions on one background thread that attaches itself to the Java VM, so callers on
 * any thread can make JNI calls without attaching their own. Dispatch enqueues under the locks and
 * pulses the worker; Initialize must have been called once for anything queued to run.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

#endregion

namespace ZENRIVAN.Logs.Extensions.Lunar
{
    public static class JniDispatcher
    {
        private static readonly Queue<Action> JniActionQueue = new Queue<Action>();
        private static readonly Queue<Action> JniActionBuffer = new Queue<Action>();

        private static readonly object JniDispatchMutex = new object();
        private static readonly object QueueMutex = new object();

        private static Thread _jniThread;

        public static void Dispatch(Action action)
        {
            if (action == null)
            {
                return;
            }

            // Both locks are held while pulsing, so the pulse cannot fall between the worker's
            // empty-queue check and its Wait.
            lock (JniDispatchMutex)
            {
                lock (QueueMutex)
                {
                    JniActionQueue.Enqueue(action);
                    Monitor.Pulse(JniDispatchMutex);
                }
            }
        }

        public static void Dispatch<T>(Func<T> action, Action<T> callback)
        {
            // The result of action is handed to callback on the worker thread, not on the caller's
            // thread.
            Dispatch(() => { callback(action()); });
        }

        public static void Initialize()
        {
            // Repeat calls return here, keeping a single worker thread.
            if (_jniThread != null) return;

            _jniThread = new Thread(() =>
                {
                    while (Thread.CurrentThread.IsAlive)
                    {
                        DispatchQueuedActions();

                        lock (JniDispatchMutex)
                        {
                            lock (QueueMutex)
                            {
                                // Work queued while the previous batch ran is drained at once
                                // instead of waiting for another pulse.
                                if (JniActionQueue.Count > 0)
                                    continue;
                            }

                            Monitor.Wait(JniDispatchMutex);
                        }
                    }
                }
            ) {Name = "JNI Helper"};

            _jniThread.Start();
        }

        private static void DispatchQueuedActions()
        {
            // Actions are moved to a buffer only the worker touches, so they run outside
            // QueueMutex and Dispatch is not blocked while they execute.
            lock (QueueMutex)
            {
                while (JniActionQueue.Count > 0)
                {
                    Action action = JniActionQueue.Dequeue();
                    if (action != null) JniActionBuffer.Enqueue(action);
                }
            }

            if (JniActionBuffer.Count > 0)
            {
                try
                {
                    // The thread is attached once per batch and detached after the whole batch has
                    // run.
                    AndroidJNI.AttachCurrentThread();

                    while (JniActionBuffer.Count > 0)
                    {
                        Action action = JniActionBuffer.Dequeue();
                        action();
                    }

                    AndroidJNI.DetachCurrentThread();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
