/*
 * Signal carrying an IView, implementing the character level-up event and action interfaces.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    public sealed class CharacterLevelUpSignal : Signal<IView>, ICharacterLevelUpEvent, ICharacterLevelUpAction
    {
    }
}
