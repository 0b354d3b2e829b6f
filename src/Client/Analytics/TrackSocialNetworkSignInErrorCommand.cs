/*
 * Sends a social-network sign-in exception's message to analytics as an error under a fixed type,
 * tagged "client"; a null exception throws when Message is read.
 */
using Aftermath.IoC.Commands;
using System;

namespace Aftermath.Client.Analytics
{
    public sealed class TrackSocialNetworkSignInErrorCommand : ICommand<Exception>
    {
        private readonly IClientAnalytics _clientAnalytics;
        private readonly string _type;

        public TrackSocialNetworkSignInErrorCommand(IClientAnalytics clientAnalytics)
        {
            _clientAnalytics = clientAnalytics;
            _type = "GPGSLoginError";
        }

        public void Execute(Exception exp)
        {
            _clientAnalytics.TrackError(_type, exp.Message, "client");
        }
    }
}
