using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches TrySelectInventoryItemSignal.
    /// </summary>
    public interface ITrySelectInventoryItemAction : IAction<TrySelectInventoryItemParameters>
    {
    }
}
