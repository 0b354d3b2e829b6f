using Aftermath.Client.GamePlay.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to MatchFoundSignal.
    /// </summary>
    public interface IMatchFoundEvent : IEvent<MatchInfo>
    {
    }
}
