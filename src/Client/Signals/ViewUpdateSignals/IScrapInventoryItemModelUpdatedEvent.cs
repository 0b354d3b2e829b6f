using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to ScrapInventoryItemModelUpdatedSignal.
    /// </summary>
    public interface IScrapInventoryItemModelUpdatedEvent : IEvent<ScrapInventoryItemModel>
    {
    }
}
