using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches TryOpenChestSignal.
    /// </summary>
    public interface ITryOpenChestAction : IAction<TryOpenChestParameters>
    {
    }
}
