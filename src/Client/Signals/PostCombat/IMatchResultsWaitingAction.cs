using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.PostCombat
{
    /// <summary>
    /// Dispatches MatchResultsWaitingSignal.
    /// </summary>
    public interface IMatchResultsWaitingAction : IAction<IView>
    {
    }
}
