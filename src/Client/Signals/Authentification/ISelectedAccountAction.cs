using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Dispatches OnSelectedAccountSignal.
    /// </summary>
    public interface ISelectedAccountAction : IAction<AmbiguosResolvingState>
    {
    }
}
