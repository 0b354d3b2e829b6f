using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Listens to OpenLeagueListWindowSignal.
    /// </summary>
    public interface IOpenLeagueListWindowEvent : IEvent
    {
    }
}
