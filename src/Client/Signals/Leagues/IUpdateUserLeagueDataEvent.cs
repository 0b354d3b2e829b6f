using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Listens to UpdateUserLeagueDataSignal.
    /// </summary>
    public interface IUpdateUserLeagueDataEvent : IEvent
    {
    }
}
