using Aftermath.IoC.Signals;

namespace Aftermath.Client.Debug
{
    /// <summary>
    /// Dispatches TrySelectDebugPageSignal.
    /// </summary>
    public interface ITrySelectDebugPageAction : IAction<TrySelectDebugPageParameters>
    {
    }
}
