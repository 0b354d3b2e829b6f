using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches InventoryItemScrappedSignal.
    /// </summary>
    public interface IInventoryItemScrappedAction : IAction
    {
    }
}
