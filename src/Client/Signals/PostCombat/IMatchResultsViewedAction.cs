using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.PostCombat
{
    /// <summary>
    /// Dispatches MatchResultsViewedSignal.
    /// </summary>
    public interface IMatchResultsViewedAction : IAction
    {
    }
}
