using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to HideGameplaySettingsWindowSignal.
    /// </summary>
    public interface IHideGameplaySettingsWindowEvent : IEvent
    {
    }
}
