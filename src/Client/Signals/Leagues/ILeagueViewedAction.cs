using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Dispatches LeagueViewedSignal.
    /// </summary>
    public interface ILeagueViewedAction : IAction
    {
    }
}
