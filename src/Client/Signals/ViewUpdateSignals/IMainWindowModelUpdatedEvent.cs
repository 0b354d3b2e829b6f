using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to MainWindowModelUpdatedSignal.
    /// </summary>
    public interface IMainWindowModelUpdatedEvent : IEvent<MainWindowModel>
    {
    }
}
