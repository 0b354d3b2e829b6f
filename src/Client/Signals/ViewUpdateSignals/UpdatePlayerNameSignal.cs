/*
 * Declares a signal carrying a SessionModel, exposed through its event and action interfaces.
 */
using Aftermath.Client.Models;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ViewUpdateSignals
{
    public sealed class UpdatePlayerNameSignal : Signal<SessionModel>, IUpdatePlayerNameEvent, IUpdatePlayerNameAction
    {
    }
}
