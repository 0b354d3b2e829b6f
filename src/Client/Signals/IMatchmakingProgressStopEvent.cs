using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to MatchmakingProgressStopSignal.
    /// </summary>
    public interface IMatchmakingProgressStopEvent : IEvent
    {
    }
}
