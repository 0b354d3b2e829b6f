using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Leagues
{
    /// <summary>
    /// Dispatches CloseLeagueUpWindowSignal.
    /// </summary>
    public interface ICloseLeagueUpWindowAction : IAction<CloseLeagueUpWindowParameters>
    {
    }
}
