using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Dispatches OnAmbiguosAuthentificationSignal.
    /// </summary>
    public interface IOnAmbigiuousAuthentificationAction : IAction<AuthAccountResponse>
    {
    }
}
