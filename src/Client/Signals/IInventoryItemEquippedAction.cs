using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches InventoryItemEquippedSignal.
    /// </summary>
    public interface IInventoryItemEquippedAction : IAction
    {
    }
}
