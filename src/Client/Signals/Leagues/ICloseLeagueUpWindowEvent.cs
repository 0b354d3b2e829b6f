using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Listens to CloseLeagueUpWindowSignal.
    /// </summary>
    public interface ICloseLeagueUpWindowEvent : IEvent<CloseLeagueUpWindowParameters>
    {
    }
}
