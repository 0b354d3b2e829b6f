using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to TrySelectCharacterClassSignal.
    /// </summary>
    public interface ITrySelectCharacterClassEvent : IEvent<string>
    {
    }
}
