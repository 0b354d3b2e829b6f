using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Dispatches OnGraphicsQualityChangedSignal.
    /// </summary>
    public interface IOnGraphicsQualityChangedAction : IAction<ValueReferenceParam<int>>
    {
    }
}
