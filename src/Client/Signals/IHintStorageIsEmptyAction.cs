using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches HintStorageIsEmptySignal.
    /// </summary>
    public interface IHintStorageIsEmptyAction : IAction
    {
    }
}
