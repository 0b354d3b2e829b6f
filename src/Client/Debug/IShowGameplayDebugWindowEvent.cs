using Aftermath.IoC.Signals;

namespace Aftermath.Client.Debug
{
    /// <summary>
    /// Listens to ShowGameplayDebugWindowSignal.
    /// </summary>
    public interface IShowGameplayDebugWindowEvent : IEvent
    {
    }
}
