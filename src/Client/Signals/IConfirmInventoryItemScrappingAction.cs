using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches ConfirmInventoryItemScrappingSignal.
    /// </summary>
    public interface IConfirmInventoryItemScrappingAction : IAction<Item>
    {
    }
}
