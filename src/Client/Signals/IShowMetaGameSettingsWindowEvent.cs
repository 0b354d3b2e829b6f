using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to ShowMetaGameSettingsWindowSignal.
    /// </summary>
    public interface IShowMetaGameSettingsWindowEvent : IEvent
    {
    }
}
