using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to TutorialModelUpdatedSignal.
    /// </summary>
    public interface ITutorialModelUpdatedEvent : IEvent<TutorialModel>
    {
    }
}
