using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    /// <summary>
    /// Listens to CharacterSelectionWindowModelUpdatedSignal.
    /// </summary>
    public interface ICharacterSelectionWindowModelUpdatedEvent : IEvent<CharacterSelectionWindowModel>
    {
    }
}
