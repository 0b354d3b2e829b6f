// Stand-in for the game engine's UnityEngine.Events.UnityEvent<T0> (no registry serves the engine).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { Add(call); }
        /// <summary>
        /// Drops only the last match; Unity drops every matching listener.
        /// </summary>
        public void RemoveListener(UnityAction<T0> call) { Remove(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var d in Listeners.ToArray())
            {
                try
                {
                    ((UnityAction<T0>)d)(arg0);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
