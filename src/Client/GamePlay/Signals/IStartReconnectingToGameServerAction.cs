using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches StartReconnectingToGameServerSignal.
    /// </summary>
    public interface IStartReconnectingToGameServerAction : IAction
    {
    }
}
