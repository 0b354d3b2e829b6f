// Stand-in for the game engine's UnityEngine.Events.UnityEventBase: a list of listeners invoked in order
// (no registry serves the engine). Listeners added at run time are not copied by Instantiate.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private List<Delegate> _listeners = new List<Delegate>();

        internal List<Delegate> Listeners { get { return _listeners ?? (_listeners = new List<Delegate>()); } }

        protected void Add(Delegate d) { if (d != null) Listeners.Add(d); }

        protected void Remove(Delegate d)
        {
            int i = Listeners.LastIndexOf(d);
            if (i >= 0) Listeners.RemoveAt(i);
        }

        public void RemoveAllListeners() { Listeners.Clear(); }
    }
}
