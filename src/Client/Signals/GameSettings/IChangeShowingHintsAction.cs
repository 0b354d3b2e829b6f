using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Dispatches ChangeShowingHintsSignal.
    /// </summary>
    public interface IChangeShowingHintsAction : IAction<ValueReferenceParam<bool>>
    {
    }
}
