using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to TryChangeCharacterSignal.
    /// </summary>
    public interface ITryChangeCharacterEvent : IEvent<Character>
    {
    }
}
