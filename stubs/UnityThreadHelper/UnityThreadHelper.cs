// Stands in for the UnityThreadHelper asset: a dispatcher that lets other threads (e.g. the
// websocket's) hand actions to the main thread, where the player loop runs them each frame.
using UnityEngine;
using UnityThreading;

public static class UnityThreadHelper
{
    private static Dispatcher _dispatcher;

    /// <summary>
    /// Made on first use, with a hidden object that runs the queued actions in its Update.
    /// </summary>
    public static Dispatcher Dispatcher
    {
        get
        {
            lock (typeof(UnityThreadHelper))
            {
                if (_dispatcher == null)
                {
                    _dispatcher = new Dispatcher();
                    var host = new GameObject("[UnityThreadHelper]");
                    Object.DontDestroyOnLoad(host);
                    host.AddComponent<DispatcherRunner>().Dispatcher = _dispatcher;
                }
                return _dispatcher;
            }
        }
    }
}
