using Aftermath.IoC.Signals;

namespace Aftermath.Client.Debug
{
    /// <summary>
    /// Listens to HideGameplayDebugWindowSignal.
    /// </summary>
    public interface IHideGameplayDebugWindowEvent : IEvent
    {
    }
}
