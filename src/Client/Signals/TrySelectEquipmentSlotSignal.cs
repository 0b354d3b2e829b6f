/*
 * Declares a signal whose payload, TrySelectEquipmentSlotParameters, pairs a slot id with an item
 * id string.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    public sealed class TrySelectEquipmentSlotSignal : Signal<TrySelectEquipmentSlotParameters>, ITrySelectEquipmentSlotEvent, ITrySelectEquipmentSlotAction
    {
    }
    
    public class TrySelectEquipmentSlotParameters
    {
        public string SlotId;
        public string ItemId;
    }
}
