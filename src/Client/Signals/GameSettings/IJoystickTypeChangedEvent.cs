using Aftermath.Client.GamePlay.Services;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Listens to JoystickTypeChangedSignal.
    /// </summary>
    public interface IJoystickTypeChangedEvent : IEvent<JoystickTypeChangedParameters>
    {
    }
}
