using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to HintStorageIsEmptySignal.
    /// </summary>
    public interface IHintStorageIsEmptyEvent : IEvent
    {
    }
}
