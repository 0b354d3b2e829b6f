/*
 * Signal listener registry for handlers that take no argument.
 */
using System;

namespace Aftermath.IoC.Signals {
    public interface IEvent {
        void AddListener(Action handler);
        void RemoveListener (Action handler);
    }
}
