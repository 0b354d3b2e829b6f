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

        /// <summary>Runs the actions queued so far, in order; ones queued meanwhile wait for the next call.</summary>
        public void ProcessTasks()
        {
            Action[] actions;
            lock (_actions)
            {
                actions = _actions.ToArray();
                _actions.Clear();
            }
            foreach (Action action in actions)
            {
                action();
            }
        }
    }
}
