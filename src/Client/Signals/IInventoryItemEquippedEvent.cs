using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to InventoryItemEquippedSignal.
    /// </summary>
    public interface IInventoryItemEquippedEvent : IEvent
    {
    }
}
