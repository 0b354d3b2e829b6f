// Part of the UnityThreadHelper stand-in: the queue of actions waiting for the main thread.
using System;
using System.Collections.Generic;

public class UnityThreadDispatcher
{
    private readonly Queue<Action> _tasks = new Queue<Action>();

    public void Dispatch(Action action)
    {
        if (action == null)
        {
            return;
        }
        lock (_tasks)
        {
            _tasks.Enqueue(action);
        }
    }

    /// <summary>
    /// Runs the actions queued before this call; ones they queue wait for the next frame. An
    /// action that throws is logged and the rest still run.
    /// </summary>
    public void ProcessTasks()
    {
        Action[] tasks;
        lock (_tasks)
        {
            tasks = _tasks.ToArray();
            _tasks.Clear();
        }
        foreach (var task in tasks)
        {
            try
            {
                task();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogException(e);
            }
        }
    }
}
