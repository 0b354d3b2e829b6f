using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches MatchFinishedSignal.
    /// </summary>
    public interface IMatchFinishedAction : IAction
    {
    }
}
