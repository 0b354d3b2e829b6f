using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Listens to LeagueViewedSignal.
    /// </summary>
    public interface ILeagueViewedEvent : IEvent
    {
    }
}
