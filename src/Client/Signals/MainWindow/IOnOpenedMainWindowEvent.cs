using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.MainWindow
{
    /// <summary>
    /// Listens to OnOpenedMainWindowSignal.
    /// </summary>
    public interface IOnOpenedMainWindowEvent : IEvent
    {
    }
}
