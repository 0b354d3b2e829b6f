/*
 * Declares a signal carrying an IView, exposed through its event and action interfaces.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    public sealed class UnassignedCharacterSignal : Signal<IView>, IUnassignedCharacterEvent, IUnassignedCharacterAction
    {
    }
}
