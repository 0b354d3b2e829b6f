using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.Authentification
{
    /// <summary>
    /// Listens to OnAuthentificationOnMetaSuccessSignal.
    /// </summary>
    public interface IOnAuthentificationOnMetaSuccessEvent : IEvent
    {
    }
}
