using System;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.SocialNetworks
{
    /// <summary>
    /// Listens to SocialNetworkSingInErrorSignal.
    /// </summary>
    public interface ISocialNetworkSingInErrorEvent : IEvent<Exception>
    {
    }
}
