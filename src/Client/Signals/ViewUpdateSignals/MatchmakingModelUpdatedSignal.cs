/*
 * Declares a signal carrying a MatchmakingWindowModel, exposed through its event and action
 * interfaces for subscribers and senders.
 */
using Aftermath.Client.Models.Matchmaking;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    public sealed class MatchmakingModelUpdatedSignal : Signal<MatchmakingWindowModel>, IMatchmakingModelUpdatedEvent,
        IMatchmakingModelUpdatedAction
    {
    }
}
