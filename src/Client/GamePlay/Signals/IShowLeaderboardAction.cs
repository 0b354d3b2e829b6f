using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches ShowLeaderboardSignal.
    /// </summary>
    public interface IShowLeaderboardAction : IAction
    {
    }
}
