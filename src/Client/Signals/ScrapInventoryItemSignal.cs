/*
 * Declares a signal whose payload, ScrapInventoryItemParameters, pairs a character id with an item
 * id.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    public sealed class ScrapInventoryItemSignal : Signal<ScrapInventoryItemParameters>, IScrapInventoryItemEvent,
        IScrapInventoryItemAction
    {
    }
    
    public class ScrapInventoryItemParameters
    {
        public int CharacterId;
        public string ItemId;
    }
}
