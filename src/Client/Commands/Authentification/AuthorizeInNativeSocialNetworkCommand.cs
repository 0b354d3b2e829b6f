/*
 * Runs a sign-in through the native social network service and reports the outcome as a boolean
 * through the completion action. If the service reports a canceled login, Execute dispatches false
 * at once. Otherwise it subscribes both handlers and calls SignIn. Whichever handler fires first
 * unsubscribes both and dispatches true on success or false on error. Dispose also removes the
 * handlers, so a pending sign-in no longer reaches this command.
 */
using System;
using Aftermath.Client.Di;
using Aftermath.Client.Services.SocialNetworks;
using Aftermath.Client.Signals.Authentification;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Authentification
{
    public sealed class AuthorizeInNativeSocialNetworkCommand : ICommand, IDisposable
    {
        private readonly INativeSocialNetworkService _nativeSocialNetworkService;
        private readonly IOnAuthorizationInNativeSocialNetworkCompleteAction _completeAction;

        public AuthorizeInNativeSocialNetworkCommand(INativeSocialNetworkService nativeSocialNetworkService,
            IOnAuthorizationInNativeSocialNetworkCompleteAction completeAction)
        {
            _nativeSocialNetworkService = nativeSocialNetworkService;
            _completeAction = completeAction;
        }
        
        public void Execute()
        {
            // A previously canceled login skips the sign-in prompt and reports failure straight
            // away.
            if (!_nativeSocialNetworkService.IsCanceledLogin)
            {
                // Handlers are attached before SignIn so that a result raised synchronously inside
                // SignIn still reaches this command.
                _nativeSocialNetworkService.OnUserSigned += OnUserSignedInSocialNetwork;
                _nativeSocialNetworkService.OnSignedError += OnSignedSocialNetworkError;
            
                _nativeSocialNetworkService.SignIn();
            }
            else
            {
                _completeAction.Dispatch(new ValueReferenceParam<bool>(false));
            }
        }

        private void OnUserSignedInSocialNetwork(PS.Auth.LocalUser localUser)
        {
            // Both handlers are removed here so that a repeated Execute does not stack
            // subscriptions and a later event cannot dispatch a second result.
            _nativeSocialNetworkService.OnUserSigned -= OnUserSignedInSocialNetwork;
            _nativeSocialNetworkService.OnSignedError -= OnSignedSocialNetworkError;

            _completeAction.Dispatch(new ValueReferenceParam<bool>(true));
        }

        private void OnSignedSocialNetworkError()
        {
            _nativeSocialNetworkService.OnUserSigned -= OnUserSignedInSocialNetwork;
            _nativeSocialNetworkService.OnSignedError -= OnSignedSocialNetworkError;
            
            _completeAction.Dispatch(new ValueReferenceParam<bool>(false));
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
