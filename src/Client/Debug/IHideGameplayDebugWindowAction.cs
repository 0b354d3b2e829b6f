using Aftermath.IoC.Signals;

namespace Aftermath.Client.Debug
{
    /// <summary>
    /// Dispatches HideGameplayDebugWindowSignal.
    /// </summary>
    public interface IHideGameplayDebugWindowAction : IAction
    {
    }
}
