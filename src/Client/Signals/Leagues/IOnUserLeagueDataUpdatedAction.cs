using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Dispatches OnUserLeagueDataUpdatedSignal.
    /// </summary>
    public interface IOnUserLeagueDataUpdatedAction : IAction<IView>
    {
    }
}
