using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches DisconnectedFromGameServerSignal.
    /// </summary>
    public interface IDisconnectedFromGameServerAction : IAction
    {
    }
}
