using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Listens to OnAuthentificationErrorSignal.
    /// </summary>
    public interface IOnAuthentificationErrorEvent : IEvent<ResponseEnvelope.Types.Error>
    {
    }
}
