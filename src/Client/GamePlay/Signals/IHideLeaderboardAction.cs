using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches HideLeaderboardSignal.
    /// </summary>
    public interface IHideLeaderboardAction : IAction
    {
    }
}
