using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
    /// <summary>
    /// Dispatches MetaConnectionLostSignal.
    /// </summary>
    public interface IMetaConnectionLostAction : IAction
    {
    }
}
