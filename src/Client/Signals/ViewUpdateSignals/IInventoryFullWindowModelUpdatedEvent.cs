using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to InventoryFullWindowModelUpdatedSignal.
    /// </summary>
    public interface IInventoryFullWindowModelUpdatedEvent : IEvent<InventoryDescription>
    {
    }
}
