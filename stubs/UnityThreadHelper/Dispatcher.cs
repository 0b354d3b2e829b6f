// Stands in for the UnityThreadHelper asset: the queue of actions waiting for the main thread.
using System;
using System.Collections.Generic;

namespace UnityThreading
{
    public sealed class Dispatcher
    {
        private readonly Queue<Action> _actions = new Queue<Action>();

        /// <summary>Queues the action; it runs on the main thread at the next ProcessTasks.</summary>
        public void Dispatch(Action action)
        {
            lock (_actions)
            {
                _actions.Enqueue(action);
            }
        }

        /// <summary>Runs the actions queued so far, in order; ones queued meanwhile wait for the next call. They are
        /// taken one at a time, so an action that throws leaves the ones after it queued for the next call.</summary>
        public void ProcessTasks()
        {
            int count;
            lock (_actions)
            {
                count = _actions.Count;
            }
            for (int i = 0; i < count; i++)
            {
                Action action;
                lock (_actions)
                {
                    action = _actions.Dequeue();
                }
                action();
            }
        }
    }
}
