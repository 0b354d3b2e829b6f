using Aftermath.Client.Di;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches TutorialSlideChangedSignal.
    /// </summary>
    public interface ITutorialSlideChangedAction : IAction<ValueReferenceParam<int>>
    {
    }
}
