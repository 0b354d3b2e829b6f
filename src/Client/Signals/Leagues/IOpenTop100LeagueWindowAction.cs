using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Dispatches OpenGlobalLeagueWindowSignal.
    /// </summary>
    public interface IOpenTop100LeagueWindowAction : IAction
    {
    }
}
