// Stand-in for Zenject's old Signal<TDerived> and Signal<TParam, TDerived>: Fire runs the handlers
// bound with BindSignal, then the listeners added with Listen.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public abstract class Signal<TDerived> : SignalBase, ISignal
    {
        private readonly List<Action> _listeners = new List<Action>();

        public void Listen(Action listener)
        {
            if (_listeners.Contains(listener))
            {
                throw new ZenjectException("Tried to add the same listener twice to signal " + GetType());
            }
            _listeners.Add(listener);
        }

        public void Unlisten(Action listener)
        {
            _listeners.Remove(listener);
        }

        public void Fire()
        {
            FireHandlers(null);
            foreach (var listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }

    public abstract class Signal<TParam, TDerived> : SignalBase, ISignal<TParam>
    {
        private readonly List<Action<TParam>> _listeners = new List<Action<TParam>>();

        public void Listen(Action<TParam> listener)
        {
            if (_listeners.Contains(listener))
            {
                throw new ZenjectException("Tried to add the same listener twice to signal " + GetType());
            }
            _listeners.Add(listener);
        }

        public void Unlisten(Action<TParam> listener)
        {
            _listeners.Remove(listener);
        }

        public void Fire(TParam param)
        {
            FireHandlers(param);
            foreach (var listener in _listeners.ToArray())
            {
                listener(param);
            }
        }
    }
}
