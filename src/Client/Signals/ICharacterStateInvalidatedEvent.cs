using Aftermath.Client.GamePlay.Views;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to CharacterStateInvalidatedSignal.
    /// </summary>
    public interface ICharacterStateInvalidatedEvent : IEvent<CharacterParameters>
    {
    }
}
