using Aftermath.Client.GamePlay.Services;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Listens to TryChangeJoystickTypeSignal.
    /// </summary>
    public interface ITryChangeJoystickTypeEvent : IEvent<TryChangeJoystickTypeParameters>
    {
    }
}
