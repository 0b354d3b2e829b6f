// Stands in for the UnityThreadHelper asset: a dispatcher that lets other threads (e.g. the
// websocket's) hand actions to the main thread, where the player loop runs them each frame.
using UnityEngine;
using UnityThreading;

public static class UnityThreadHelper
{
    private static Dispatcher _dispatcher;
    private static DispatcherRunner _runner;

    /// <summary>
    /// Made on first use, with a hidden object that runs the queued actions in its Update (made
    /// again, with an empty queue, if that object was destroyed, e.g. by an engine reset).
    /// </summary>
    public static Dispatcher Dispatcher
    {
        get
        {
            lock (typeof(UnityThreadHelper))
            {
                if (_runner == null)
                {
                    _dispatcher = new Dispatcher();
                    var host = new GameObject("[UnityThreadHelper]");
                    Object.DontDestroyOnLoad(host);
                    _runner = host.AddComponent<DispatcherRunner>();
                    _runner.Dispatcher = _dispatcher;
                }
                return _dispatcher;
            }
        }
    }
}
