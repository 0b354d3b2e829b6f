/*
 * Declares a signal with no payload, exposed through its action and event interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    public class ShowMetaGameSettingsWindowSignal : Signal, IShowMetaGameSettingsWindowAction, IShowMetaGameSettingsWindowEvent
    {
    }
}
