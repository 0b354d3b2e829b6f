using Aftermath.IoC.Signals;

namespace Aftermath.Client.Debug
{
    /// <summary>
    /// Dispatches ShowGameplayDebugWindowSignal.
    /// </summary>
    public interface IShowGameplayDebugWindowAction : IAction
    {
    }
}
