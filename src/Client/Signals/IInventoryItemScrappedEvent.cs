using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to InventoryItemScrappedSignal.
    /// </summary>
    public interface IInventoryItemScrappedEvent : IEvent
    {
    }
}
