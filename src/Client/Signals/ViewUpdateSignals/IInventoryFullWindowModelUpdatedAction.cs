using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches InventoryFullWindowModelUpdatedSignal.
    /// </summary>
    public interface IInventoryFullWindowModelUpdatedAction : IAction<InventoryDescription>
    {
    }
}
