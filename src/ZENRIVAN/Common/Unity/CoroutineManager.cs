using System.Collections;
using System.Collections.Generic;

namespace ZENRIVAN.Common.Unity
{
    /// <summary>
    /// Runs coroutines for code that is not a MonoBehaviour. Routines handed in from any thread are
    /// started on the main thread at the next Update.
    /// </summary>
    public class CoroutineManager : SingletonBehavior<CoroutineManager>
    {
        private readonly Queue<IEnumerator> _pendingRoutines = new Queue<IEnumerator>();

        public void StartCoroutineInMainThread(IEnumerator routine)
        {
            if (routine == null)
                return;

            lock (_pendingRoutines)
                _pendingRoutines.Enqueue(routine);
        }

        private void Update()
        {
            while (true)
            {
                IEnumerator routine;
                lock (_pendingRoutines)
                {
                    if (_pendingRoutines.Count == 0)
                        return;
                    routine = _pendingRoutines.Dequeue();
                }

                StartCoroutine(routine);
            }
        }
    }
}
