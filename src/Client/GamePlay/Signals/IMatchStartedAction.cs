using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches MatchStartedSignal.
    /// </summary>
    public interface IMatchStartedAction : IAction
    {
    }
}
