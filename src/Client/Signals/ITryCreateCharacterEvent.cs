using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to TryCreateCharacterSignal.
    /// </summary>
    public interface ITryCreateCharacterEvent : IEvent<string>
    {
    }
}
