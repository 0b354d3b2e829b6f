using Aftermath.Client.Models.PostCombat;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to MatchResultsModelUpdatedSignal.
    /// </summary>
    public interface IMatchResultsModelUpdatedEvent : IEvent<MatchResultsModel>
    {
    }
}
