using Aftermath.IoC.Signals;

namespace Aftermath.Client.Debug
{
    /// <summary>
    /// Listens to TrySelectDebugPageSignal.
    /// </summary>
    public interface ITrySelectDebugPageEvent : IEvent<TrySelectDebugPageParameters>
    {
    }
}
