using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to TryOpenChestSignal.
    /// </summary>
    public interface ITryOpenChestEvent : IEvent<TryOpenChestParameters>
    {
    }
}
