using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
    /// <summary>
    /// Listens to LevelLoadedSignal.
    /// </summary>
    public interface ILevelLoadedEvent : IEvent
    {
    }
}
