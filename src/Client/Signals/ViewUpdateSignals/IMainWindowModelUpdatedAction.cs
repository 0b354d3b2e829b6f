using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches MainWindowModelUpdatedSignal.
    /// </summary>
    public interface IMainWindowModelUpdatedAction : IAction<MainWindowModel>
    {
    }
}
