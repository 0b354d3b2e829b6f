using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Listens to DisconnectedFromGameServerSignal.
    /// </summary>
    public interface IDisconnectedFromGameServerEvent : IEvent
    {
    }
}
