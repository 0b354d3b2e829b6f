/*
 * Declares the payload-free authenticated signal, exposed as both event and action.
 */
using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    public sealed class AuthenticatedSignal : Signal, IAuthenticatedEvent, IAuthenticatedAction
    {
    }
}
