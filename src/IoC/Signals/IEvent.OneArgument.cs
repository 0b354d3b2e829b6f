/*
 * Signal listener registry for handlers that take one argument.
 */
using System;

namespace Aftermath.IoC.Signals {

    public interface IEvent<TArg> {
        void AddListener(Action<TArg> handler);
        void RemoveListener (Action<TArg> handler);
    }

}
