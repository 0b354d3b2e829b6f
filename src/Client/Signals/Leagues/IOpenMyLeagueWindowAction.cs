using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Dispatches OpenMyLeagueWindowSignal.
    /// </summary>
    public interface IOpenMyLeagueWindowAction : IAction
    {
    }
}
