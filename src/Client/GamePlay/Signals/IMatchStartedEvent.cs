using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to MatchStartedSignal.
    /// </summary>
    public interface IMatchStartedEvent : IEvent
    {
    }
}
