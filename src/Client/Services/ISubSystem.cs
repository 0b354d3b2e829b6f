/*
 * Subsystem lifecycle: callback-driven Launch, Finish, and a State; Stopped is 0, the enum
 * default.
 */
using System;

namespace Aftermath.Client.Services {
    public enum SystemState { 
        Stopped,
        Running,
        Launching
    }

    public interface ISubSystem {
        SystemState State { get; }
        void Launch(Action onSuccess, Action onFailure);
        void Finish();
    }
}
