using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to TrySelectInventoryItemSignal.
    /// </summary>
    public interface ITrySelectInventoryItemEvent : IEvent<TrySelectInventoryItemParameters>
    {
    }
}
