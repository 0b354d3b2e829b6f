/*
 * Declares a signal carrying an InventoryModel, exposed through its event and action interfaces.
 */
using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    public sealed class InventoryModelUpdatedSignal : Signal<InventoryModel>, IInventoryModelUpdatedEvent,
        IInventoryModelUpdatedAction
    {
    }
}
