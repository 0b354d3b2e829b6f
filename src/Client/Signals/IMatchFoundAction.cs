using Aftermath.Client.GamePlay.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches MatchFoundSignal.
    /// </summary>
    public interface IMatchFoundAction : IAction<MatchInfo>
    {
    }
}
