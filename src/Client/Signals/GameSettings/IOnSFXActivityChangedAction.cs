using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Dispatches OnSFXActivityChangedSignal.
    /// </summary>
    public interface IOnSFXActivityChangedAction : IAction<ValueReferenceParam<bool>>
    {
    }
}
