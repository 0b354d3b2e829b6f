/*
 * Declares a signal whose payload, TrySelectInventoryItemParameters, holds a single item id string
 * for the handler.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    public sealed class TrySelectInventoryItemSignal : Signal<TrySelectInventoryItemParameters>, ITrySelectInventoryItemEvent, ITrySelectInventoryItemAction
    {
    }
    
    public class TrySelectInventoryItemParameters
    {
        public string ItemId;
    }
}
