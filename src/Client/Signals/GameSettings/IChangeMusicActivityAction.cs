using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Dispatches ChangeMusicActivitySignal.
    /// </summary>
    public interface IChangeMusicActivityAction : IAction<ValueReferenceParam<bool>>
    {
    }
}
