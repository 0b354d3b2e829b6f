using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches EquipInventoryItemSignal.
    /// </summary>
    public interface IEquipInventoryItemAction : IAction<EquipInventoryItemParameters>
    {
    }
}
