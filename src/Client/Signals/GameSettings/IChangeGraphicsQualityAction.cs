using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Dispatches ChangeGraphicsQualitySignal.
    /// </summary>
    public interface IChangeGraphicsQualityAction : IAction<ValueReferenceParam<int>>
    {
    }
}
