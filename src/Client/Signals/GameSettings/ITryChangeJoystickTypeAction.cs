using Aftermath.Client.GamePlay.Services;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Dispatches TryChangeJoystickTypeSignal.
    /// </summary>
    public interface ITryChangeJoystickTypeAction : IAction<TryChangeJoystickTypeParameters>
    {
    }
}
