using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to CharacterModelUpdatedSignal.
    /// </summary>
    public interface ICharacterModelUpdatedEvent : IEvent<CharacterModel>
    {
    }
}
