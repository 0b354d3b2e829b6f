/*
 * Declares a signal whose payload, TryOpenChestParameters, pairs a character id with a loot box
 * id.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    public sealed class TryOpenChestSignal : Signal<TryOpenChestParameters>, ITryOpenChestEvent, ITryOpenChestAction
    {
    }
    
    public class TryOpenChestParameters
    {
        public int CharacterId;
        public string LootBoxId;
    }
}
