using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Dispatches LeaguesUnavaliableSignal.
    /// </summary>
    public interface ILeaguesUnavaliableSignalAction : IAction
    {
    }
}
