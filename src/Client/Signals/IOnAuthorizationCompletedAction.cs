using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches OnAuthorizationCompletedSignal.
    /// </summary>
    public interface IOnAuthorizationCompletedAction : IAction
    {
    }
}
