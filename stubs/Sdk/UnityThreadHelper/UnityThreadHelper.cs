// Stand-in for the UnityThreadHelper package's UnityThreadHelper: a hidden object whose Update runs
// the actions other threads queued on its Dispatcher, on the player loop's next frame.
using UnityEngine;

public class UnityThreadHelper : MonoBehaviour
{
    private static readonly object Sync = new object();
    private static UnityThreadHelper s_instance;
    private static UnityThreadDispatcher s_dispatcher;

    /// <summary>
    /// The first access (from the main thread) creates the helper object; later ones, from any
    /// thread, only return the dispatcher.
    /// </summary>
    public static UnityThreadDispatcher Dispatcher
    {
        get
        {
            lock (Sync)
            {
                if (s_dispatcher == null)
                {
                    s_dispatcher = new UnityThreadDispatcher();
                }
                if (s_instance == null)
                {
                    var helper = new GameObject("[UnityThreadHelper]");
                    DontDestroyOnLoad(helper);
                    s_instance = helper.AddComponent<UnityThreadHelper>();
                }
                return s_dispatcher;
            }
        }
    }

    private void Update()
    {
        s_dispatcher.ProcessTasks();
    }

    private void OnDestroy()
    {
        lock (Sync)
        {
            if (s_instance == this)
            {
                s_instance = null;
            }
        }
    }
}
