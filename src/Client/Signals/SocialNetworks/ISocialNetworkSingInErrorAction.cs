using System;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.SocialNetworks
{
    /// <summary>
    /// Dispatches SocialNetworkSingInErrorSignal.
    /// </summary>
    public interface ISocialNetworkSingInErrorAction : IAction<Exception>
    {
    }
}
