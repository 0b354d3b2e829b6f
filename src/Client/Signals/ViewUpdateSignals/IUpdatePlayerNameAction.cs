using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches UpdatePlayerNameSignal.
    /// </summary>
    public interface IUpdatePlayerNameAction : IAction<SessionModel>
    {
    }
}
