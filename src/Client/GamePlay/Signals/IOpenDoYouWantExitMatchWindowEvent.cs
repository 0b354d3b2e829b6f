using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to OpenDoYouWantExitMatchWindowSignal.
    /// </summary>
    public interface IOpenDoYouWantExitMatchWindowEvent : IEvent
    {
    }
}
