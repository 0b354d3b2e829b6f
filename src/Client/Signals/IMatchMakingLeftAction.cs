using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches MatchMakingLeftSignal.
    /// </summary>
    public interface IMatchMakingLeftAction : IAction
    {
    }
}
