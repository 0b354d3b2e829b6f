/*
 * Declares a signal carrying a Character, exposed through its event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    public sealed class TryChangeCharacterSignal : Signal<Character>, ITryChangeCharacterEvent, ITryChangeCharacterAction
    {
    }
}
