using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to OpenInventoryFullWindowSignal.
    /// </summary>
    public interface IOpenInventoryFullWindowEvent : IEvent<InventoryDescription>
    {
    }
}
