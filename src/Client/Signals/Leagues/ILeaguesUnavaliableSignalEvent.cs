using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Listens to LeaguesUnavaliableSignal.
    /// </summary>
    public interface ILeaguesUnavaliableSignalEvent : IEvent
    {
    }
}
