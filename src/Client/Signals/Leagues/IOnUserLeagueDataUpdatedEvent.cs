using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Listens to OnUserLeagueDataUpdatedSignal.
    /// </summary>
    public interface IOnUserLeagueDataUpdatedEvent : IEvent<IView>
    {
    }
}
