using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches OpenInventoryFullWindowSignal.
    /// </summary>
    public interface IOpenInventoryFullWindowAction : IAction<InventoryDescription>
    {
    }
}
