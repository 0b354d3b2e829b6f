using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to StartReconnectingToGameServerSignal.
    /// </summary>
    public interface IStartReconnectingToGameServerEvent : IEvent
    {
    }
}
