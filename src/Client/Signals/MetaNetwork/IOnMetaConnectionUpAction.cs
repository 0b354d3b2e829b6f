using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.MetaNetwork
{
    /// <summary>
    /// Dispatches OnMetaConnectionUpSignal.
    /// </summary>
    public interface IOnMetaConnectionUpAction : IAction
    {
    }
}
