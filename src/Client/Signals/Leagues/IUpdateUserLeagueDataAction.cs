using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Dispatches UpdateUserLeagueDataSignal.
    /// </summary>
    public interface IUpdateUserLeagueDataAction : IAction
    {
    }
}
