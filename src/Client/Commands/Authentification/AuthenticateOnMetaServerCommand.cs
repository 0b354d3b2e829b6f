/*
 * Signs the client in to the meta server with one AuthAccount request. The request carries
 * whatever sign-in factors exist locally: the install token, and a Google ID token when a user is
 * signed in. It also carries the client version, platform and preferred account ids. The reply is
 * matched by request id and routed to the ambiguous, error or success action; success first stores
 * the returned install token and account id.
 */
using Aftermath.Client.Services;
using Aftermath.Client.Services.Network;
using Aftermath.IoC.Commands;
using UnityEngine;
using Aftermath.Client.Services.SocialNetworks;
using Aftermath.Client.Signals.Authentification;

namespace Aftermath.Client.Commands.Authentification
{
    public sealed class AuthenticateOnMetaServerCommand : ICommand
    {
        private readonly INativeSocialNetworkService _nativeSocialNetworkService;
        private readonly IAccountIdService _accountIdService;
        private readonly IInstallTokenService _installTokenService;
        private readonly IMetaNetworkService _metaNetworkService;

        /// <summary>
        /// Fixed platform code set in the constructor and sent as ClientPlatform.
        /// </summary>
        private readonly string _currentPlatform;
        private readonly IOnAmbigiuousAuthentificationAction _ambigiuousAction;
        private readonly IOnAuthentificationErrorAction _authentificationErrorAction;
        private readonly IOnAuthentificationOnMetaSuccessAction _authentificationOnMetaSuccessAction;
        /// <summary>
        /// Id of the request sent by the latest Execute; replies carrying any other id are ignored.
        /// </summary>
        private int _requestId;

        public AuthenticateOnMetaServerCommand(
            INativeSocialNetworkService nativeSocialNetworkService,
            IAccountIdService accountIdService,
            IInstallTokenService installTokenService,
            IMetaNetworkService metaNetworkService,
            IOnAmbigiuousAuthentificationAction ambigiuousAction,
            IOnAuthentificationErrorAction authentificationErrorAction,
            IOnAuthentificationOnMetaSuccessAction authentificationOnMetaSuccessAction
            )
        {
            _nativeSocialNetworkService = nativeSocialNetworkService;
            _accountIdService = accountIdService;
            _installTokenService = installTokenService;
            _metaNetworkService = metaNetworkService;
            _ambigiuousAction = ambigiuousAction;
            _authentificationErrorAction = authentificationErrorAction;
            _authentificationOnMetaSuccessAction = authentificationOnMetaSuccessAction;
            _currentPlatform = "gp";
        }

        public void Execute()
        {
            var accountId = _accountIdService.Get();
            var installToken = _installTokenService.Get();
            var clientVersion = Application.version;

            var factors = new AuthAccountRequest.Types.Factors();
            // A missing or empty token is left out rather than sent empty.
            if (!string.IsNullOrEmpty(installToken))
            {
                factors.InstallToken = new InstallToken {Value = installToken};
            }

            // The Google ID token factor is added only while a native social-network user is
            // signed in.
            if (_nativeSocialNetworkService.CurrentUser != null)
            {
                factors.GoogleIdToken = new AuthAccountRequest.Types.GoogleIdToken()
                {
                    Value = _nativeSocialNetworkService.CurrentUser.GpgsCredentials.IdToken,
                };
            }

            // An empty stored account id leaves PreferredAccountId null instead of sending an
            // empty id.
            var authAccountRequest = new AuthAccountRequest
            {
                ClientVersion = new ClientVersion
                {
                    Value = clientVersion
                },
                ClientPlatform = new ClientPlatform
                {
                    Value = _currentPlatform
                },
                Factors = factors,
                AccountSelection = new AuthAccountRequest.Types.AccountSelection
                {
                    PreferredAccountId = string.IsNullOrEmpty(accountId) ? null : new AccountId
                    {
                        Value = accountId
                    }
                }
            };

            // These ids come from SetPrefferedAccounts, which
            // AmbiguousAuthenticationResolveCommand fills with the ids from an earlier ambiguous
            // reply; null adds none.
            var preffered = _accountIdService.GetPrefferedAccounts();
            if (preffered != null)
            {
                foreach (var pr in preffered)
                {
                    authAccountRequest.AccountSelection.PreferredOfAccountIds.Add(new AccountId
                    {
                        Value = pr
                    });
                }
            }

            var messageBase = new ClientToServer
            {
                Request = new RequestEnvelope
                {
                    AuthAccount = authAccountRequest
                }
            };
            _requestId = _metaNetworkService.Request(messageBase, OnServerAuthorizationResponce, true);
        }

        private void OnServerAuthorizationResponce(ServerToClient serverToClient)
        {
            var responseEnvelope = serverToClient.Response;
            if (responseEnvelope.RequestId != _requestId)
            {
                return;
            }

            // A reply with neither a success AuthAccount nor an error is dropped with no action.
            if (responseEnvelope.Success != null && responseEnvelope.Success.AuthAccount != null)
            {
                OnServerAuthenticationSuccess(responseEnvelope.Success.AuthAccount);
            }
            else if (responseEnvelope.Error != null)
            {
                _authentificationErrorAction.Dispatch(responseEnvelope.Error);
            }
        }

        private void OnServerAuthenticationSuccess(AuthAccountResponse response)
        {
            // An ambiguous reply is passed on whole, the shape
            // AmbiguousAuthenticationDecisionCommand takes, and nothing is stored.
            if (response.Ambiguous != null)
            {
                _ambigiuousAction.Dispatch(response);
                return;
            }

            // The install token is stored only when the server returned a non-empty one; otherwise
            // the stored token is left as is.
            if (response.Authenticated.InstallToken != null && !string.IsNullOrEmpty(response.Authenticated.InstallToken.Value))
            {
                var installToken = response.Authenticated.InstallToken.Value;
                _installTokenService.Set(installToken, true);
            }
            var accountId = response.Authenticated.AccountId.Value;
            // The account id is stored before the success dispatch, so handlers of that action can
            // read it.
            _accountIdService.Set(accountId, true);
            _authentificationOnMetaSuccessAction.Dispatch();
        }
    }
}
