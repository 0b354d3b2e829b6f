// Stand-in for the game engine's UnityEngine.Events.UnityEvent (no registry serves the engine).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { Add(call); }
        /// <summary>
        /// Drops only the last match; Unity drops every matching listener.
        /// </summary>
        public void RemoveListener(UnityAction call) { Remove(call); }

        public void Invoke()
        {
            foreach (var d in Listeners.ToArray())
            {
                try
                {
                    ((UnityAction)d)();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
