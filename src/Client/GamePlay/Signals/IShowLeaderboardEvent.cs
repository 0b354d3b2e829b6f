using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to ShowLeaderboardSignal.
    /// </summary>
    public interface IShowLeaderboardEvent : IEvent
    {
    }
}
