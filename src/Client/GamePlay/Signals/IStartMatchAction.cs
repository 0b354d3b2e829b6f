using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches StartMatchSignal.
    /// </summary>
    public interface IStartMatchAction : IAction
    {
    }
}
