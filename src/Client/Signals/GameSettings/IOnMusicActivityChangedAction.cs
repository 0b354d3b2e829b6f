using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Dispatches OnMusicActivityChangedSignal.
    /// </summary>
    public interface IOnMusicActivityChangedAction : IAction<ValueReferenceParam<bool>>
    {
    }
}
