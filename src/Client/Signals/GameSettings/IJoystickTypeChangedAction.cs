using Aftermath.Client.GamePlay.Services;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Dispatches JoystickTypeChangedSignal.
    /// </summary>
    public interface IJoystickTypeChangedAction : IAction<JoystickTypeChangedParameters>
    {
    }
}
