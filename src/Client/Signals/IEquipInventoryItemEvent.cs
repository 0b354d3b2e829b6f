using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to EquipInventoryItemSignal.
    /// </summary>
    public interface IEquipInventoryItemEvent : IEvent<EquipInventoryItemParameters>
    {
    }
}
