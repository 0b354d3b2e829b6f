using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches OpenComingSoonWindowSignal.
    /// </summary>
    public interface IOpenComingSoonWindowAction : IAction
    {
    }
}
