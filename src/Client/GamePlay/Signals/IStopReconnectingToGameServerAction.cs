using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches StopReconnectingToGameServerSignal.
    /// </summary>
    public interface IStopReconnectingToGameServerAction : IAction
    {
    }
}
