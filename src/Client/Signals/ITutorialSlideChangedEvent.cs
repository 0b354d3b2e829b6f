using Aftermath.Client.Di;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to TutorialSlideChangedSignal.
    /// </summary>
    public interface ITutorialSlideChangedEvent : IEvent<ValueReferenceParam<int>>
    {
    }
}
