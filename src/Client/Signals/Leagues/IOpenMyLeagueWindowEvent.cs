using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Listens to OpenMyLeagueWindowSignal.
    /// </summary>
    public interface IOpenMyLeagueWindowEvent : IEvent
    {
    }
}
