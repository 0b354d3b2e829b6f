/*
 * Declares a signal carrying an InventoryDescription, exposed through its event and action
 * interfaces for subscribers.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    public sealed class InventoryFullWindowModelUpdatedSignal : Signal<InventoryDescription>, IInventoryFullWindowModelUpdatedEvent,
        IInventoryFullWindowModelUpdatedAction
    {
    }
}
