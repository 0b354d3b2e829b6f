using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.MetaNetwork
{
    /// <summary>
    /// Dispatches OnMetaConnectionDownSignal.
    /// </summary>
    public interface IOnMetaConnectionDownAction : IAction
    {
    }
}
