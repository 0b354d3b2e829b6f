using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
    /// <summary>
    /// Dispatches UnsupportedClientVersionSignal.
    /// </summary>
    public interface IUnsupportedClientVersionAction : IAction
    {
    }
}
