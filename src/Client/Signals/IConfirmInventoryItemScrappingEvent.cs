using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to ConfirmInventoryItemScrappingSignal.
    /// </summary>
    public interface IConfirmInventoryItemScrappingEvent : IEvent<Item>
    {
    }
}
