using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches InventoryModelUpdatedSignal.
    /// </summary>
    public interface IInventoryModelUpdatedAction : IAction<InventoryModel>
    {
    }
}
