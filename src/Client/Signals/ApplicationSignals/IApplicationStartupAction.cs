using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
    /// <summary>
    /// Dispatches ApplicationStartupSignal.
    /// </summary>
    public interface IApplicationStartupAction : IAction
    {
    }
}
