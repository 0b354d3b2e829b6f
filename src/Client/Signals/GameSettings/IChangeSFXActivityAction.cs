using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Dispatches ChangeSFXActivitySignal.
    /// </summary>
    public interface IChangeSFXActivityAction : IAction<ValueReferenceParam<bool>>
    {
    }
}
