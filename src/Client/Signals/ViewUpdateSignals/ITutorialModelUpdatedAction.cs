using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Dispatches TutorialModelUpdatedSignal.
    /// </summary>
    public interface ITutorialModelUpdatedAction : IAction<TutorialModel>
    {
    }
}
