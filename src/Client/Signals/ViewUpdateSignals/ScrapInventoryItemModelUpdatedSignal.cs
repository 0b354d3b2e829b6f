/*
 * Declares a signal carrying a ScrapInventoryItemModel, exposed through its action and event
 * interfaces for subscribers and senders.
 */
using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    public sealed class ScrapInventoryItemModelUpdatedSignal : Signal<ScrapInventoryItemModel>, IScrapInventoryItemModelUpdatedAction, IScrapInventoryItemModelUpdatedEvent
    {
    }
}
