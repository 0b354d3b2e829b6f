using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to HideLeaderboardSignal.
    /// </summary>
    public interface IHideLeaderboardEvent : IEvent
    {
    }
}
