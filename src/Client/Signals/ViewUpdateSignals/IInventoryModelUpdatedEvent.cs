using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to InventoryModelUpdatedSignal.
    /// </summary>
    public interface IInventoryModelUpdatedEvent : IEvent<InventoryModel>
    {
    }
}
