/*
 * Starts a native social network sign-in. On success it tears down the current session and
 * restarts the application. On failure it shows the window saying the network is unavailable.
 * Execute subscribes to the service's success and error events before calling SignIn, and
 * whichever handler runs first removes both subscriptions, so only one outcome is acted on.
 * Dispose also unsubscribes and checks the service for null first.
 */
using System;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Application;
using Aftermath.Client.Services.Network;
using Aftermath.Client.Services.SocialNetworks;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Authentification
{
    public class SignInNativeSocialNetworkCommand : ICommand, IDisposable
    {
        private readonly INativeSocialNetworkService _nativeSocialNetworkService;
        private readonly IMetaNetworkService _meta;
        private readonly IConnectionWatcher _connectionWatcher;
        private readonly IApplicationService _applicationService;
        private readonly NativeSocialNetworkUnavaliableWindow _nativeSocialNetworkUnavaliableWindow;

        public SignInNativeSocialNetworkCommand(
            INativeSocialNetworkService nativeSocialNetworkService,
            IMetaNetworkService meta,
            IConnectionWatcher connectionWatcher,
            IApplicationService applicationService,
            NativeSocialNetworkUnavaliableWindow nativeSocialNetworkUnavaliableWindow)
        {
            _nativeSocialNetworkService = nativeSocialNetworkService;
            _meta = meta;
            _connectionWatcher = connectionWatcher;
            _applicationService = applicationService;
            _nativeSocialNetworkUnavaliableWindow = nativeSocialNetworkUnavaliableWindow;
        }
        
        public void Execute()
        {
            // Subscriptions come before SignIn so that a result raised synchronously inside SignIn
            // still reaches this command.
            _nativeSocialNetworkService.OnUserSigned += OnUserSignedInSocialNetwork;
            _nativeSocialNetworkService.OnSignedError += OnSignedSocialNetworkError;
            
            _nativeSocialNetworkService.SignIn();
        }

        private void OnUserSignedInSocialNetwork(PS.Auth.LocalUser localUser)
        {
            _nativeSocialNetworkService.OnUserSigned -= OnUserSignedInSocialNetwork;
            _nativeSocialNetworkService.OnSignedError -= OnSignedSocialNetworkError;
            
            // The localUser argument is ignored. The command only stops connection watching,
            // resets the meta service and restarts the application, in that order.
            _connectionWatcher.EndWatch();
            _meta.ResetService();
            _applicationService.Restart();
        }
        
        private void OnSignedSocialNetworkError()
        {
            _nativeSocialNetworkService.OnUserSigned -= OnUserSignedInSocialNetwork;
            _nativeSocialNetworkService.OnSignedError -= OnSignedSocialNetworkError;
            
            // No retry is made. The user only sees the unavailable window, and the command stays
            // unsubscribed until Execute runs again.
            _nativeSocialNetworkUnavaliableWindow.Show();
        }
        
        public void Dispose()
        {
            if (_nativeSocialNetworkService != null)
            {
                _nativeSocialNetworkService.OnUserSigned -= OnUserSignedInSocialNetwork;
                _nativeSocialNetworkService.OnSignedError -= OnSignedSocialNetworkError;
            }
        }
    }
}
