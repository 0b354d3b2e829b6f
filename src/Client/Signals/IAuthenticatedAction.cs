using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches AuthenticatedSignal.
    /// </summary>
    public interface IAuthenticatedAction : IAction
    {
    }
}
