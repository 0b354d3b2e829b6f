using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Listens to OpenGlobalLeagueWindowSignal.
    /// </summary>
    public interface IOpenTop100LeagueWindowEvent : IEvent
    {
    }
}
