/*
 * Exposes application pause, quit and focus changes as events; the bool carries the new state.
 */
using System;

namespace Aftermath.Client.Core.Utilities
{
    public interface IApplicationStatesProcessor
    {
        event Action<bool> OnApplicationPaused;
        event Action OnApplicationQuited;
        event Action<bool> OnApplicationFocused;
    }
}
