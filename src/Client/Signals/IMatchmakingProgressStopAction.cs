using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches MatchmakingProgressStopSignal.
    /// </summary>
    public interface IMatchmakingProgressStopAction : IAction
    {
    }
}
