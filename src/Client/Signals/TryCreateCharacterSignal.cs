/*
 * Declares a signal carrying a string, exposed through its event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    public sealed class TryCreateCharacterSignal : Signal<string>, ITryCreateCharacterEvent, ITryCreateCharacterAction
    {
    }
}
