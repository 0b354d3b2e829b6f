using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to StopReconnectingToGameServerSignal.
    /// </summary>
    public interface IStopReconnectingToGameServerEvent : IEvent
    {
    }
}
