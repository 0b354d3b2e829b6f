using Aftermath.Client.Models.PostCombat;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches MatchResultsModelUpdatedSignal.
    /// </summary>
    public interface IMatchResultsModelUpdatedAction : IAction<MatchResultsModel>
    {
    }
}
