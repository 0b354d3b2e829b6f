using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to ChestOpeningWindowModelUpdatedSignal.
    /// </summary>
    public interface IChestOpeningWindowModelUpdatedEvent : IEvent<ChestOpeningWindowModel>
    {
    }
}
