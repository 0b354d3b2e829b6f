using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to PlayerNameConfirmationSignal.
    /// </summary>
    public interface IPlayerNameConfirmationEvent : IEvent<string>
    {
    }
}
