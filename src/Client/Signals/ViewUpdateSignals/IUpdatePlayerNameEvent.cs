using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to UpdatePlayerNameSignal.
    /// </summary>
    public interface IUpdatePlayerNameEvent : IEvent<SessionModel>
    {
    }
}
