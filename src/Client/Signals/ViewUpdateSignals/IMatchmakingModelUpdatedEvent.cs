using Aftermath.Client.Models.Matchmaking;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to MatchmakingModelUpdatedSignal.
    /// </summary>
    public interface IMatchmakingModelUpdatedEvent : IEvent<MatchmakingWindowModel>
    {
    }
}
