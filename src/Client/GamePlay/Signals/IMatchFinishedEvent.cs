using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to MatchFinishedSignal.
    /// </summary>
    public interface IMatchFinishedEvent : IEvent
    {
    }
}
