using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Dispatches OnAuthProfileSelectedSignal.
    /// </summary>
    public interface IAuthProfileSelectedAction : IAction
    {
    }
}
