using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Dispatches OnAuthentificationErrorSignal.
    /// </summary>
    public interface IOnAuthentificationErrorAction : IAction<ResponseEnvelope.Types.Error>
    {
    }
}
