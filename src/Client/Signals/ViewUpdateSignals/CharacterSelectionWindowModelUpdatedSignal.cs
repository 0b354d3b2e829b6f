/*
 * Declares a signal carrying a CharacterSelectionWindowModel, exposed through its event and action
 * interfaces for subscribers and senders.
 */
using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    public sealed class CharacterSelectionWindowModelUpdatedSignal : Signal<CharacterSelectionWindowModel>,
        ICharacterSelectionWindowModelUpdatedEvent, ICharacterSelectionWindowModelUpdatedAction
    {
    }
}
