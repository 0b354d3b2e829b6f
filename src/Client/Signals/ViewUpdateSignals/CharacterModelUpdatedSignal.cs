/*
 * Declares a signal carrying a CharacterModel, exposed through its event and action interfaces.
 */
using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    public sealed class CharacterModelUpdatedSignal : Signal<CharacterModel>, ICharacterModelUpdatedEvent,
        ICharacterModelUpdatedAction
    {
    }
}
