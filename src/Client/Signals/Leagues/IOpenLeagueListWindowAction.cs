using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Dispatches OpenLeagueListWindowSignal.
    /// </summary>
    public interface IOpenLeagueListWindowAction : IAction
    {
    }
}
