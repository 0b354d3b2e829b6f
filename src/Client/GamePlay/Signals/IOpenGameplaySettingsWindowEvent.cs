using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to OpenGameplaySettingsWindowSignal.
    /// </summary>
    public interface IOpenGameplaySettingsWindowEvent : IEvent
    {
    }
}
