/*
 * Declares a signal carrying an Exception, exposed through its event and action interfaces.
 */
using System;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.SocialNetworks
{
    public class SocialNetworkSingInErrorSignal : Signal<Exception>, ISocialNetworkSingInErrorEvent, ISocialNetworkSingInErrorAction
    {
    }
}
