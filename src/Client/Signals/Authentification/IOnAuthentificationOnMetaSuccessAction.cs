using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Dispatches OnAuthentificationOnMetaSuccessSignal.
    /// </summary>
    public interface IOnAuthentificationOnMetaSuccessAction : IAction
    {
    }
}
