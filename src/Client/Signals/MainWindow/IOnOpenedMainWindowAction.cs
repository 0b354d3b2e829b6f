using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.MainWindow
{
    /// <summary>
    /// Dispatches OnOpenedMainWindowSignal.
    /// </summary>
    public interface IOnOpenedMainWindowAction : IAction
    {
    }
}
