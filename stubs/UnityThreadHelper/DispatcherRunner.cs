// Stands in for the UnityThreadHelper asset: the component that empties the dispatcher each frame.
using UnityEngine;

namespace UnityThreading
{
    public sealed class DispatcherRunner : MonoBehaviour
    {
        public Dispatcher Dispatcher;

        private void Update()
        {
            if (Dispatcher != null)
            {
                Dispatcher.ProcessTasks();
            }
        }
    }
}
