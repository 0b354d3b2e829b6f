using Aftermath.Client.Models.Matchmaking;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches MatchmakingModelUpdatedSignal.
    /// </summary>
    public interface IMatchmakingModelUpdatedAction : IAction<MatchmakingWindowModel>
    {
    }
}
