using Aftermath.IoC.Signals;
using Aftermath.Client.Di;

namespace Aftermath.Client.Signals.GameSettings
{
    /// <summary>
    /// Listens to OnMusicActivityChangedSignal.
    /// </summary>
    public interface IOnMusicActivityChangedEvent : IEvent<ValueReferenceParam<bool>>
    {
    }
}
