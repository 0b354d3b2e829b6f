/*
 * Native sign-in: SignIn reports a user or an error through events; also exposes the current user,
 * the signed state and a cancel flag.
 */
using System;

namespace Aftermath.Client.Services.SocialNetworks {
    public interface INativeSocialNetworkService {
        bool IsCanceledLogin { get; set; }
        PS.Auth.LocalUser CurrentUser { get; }
        bool IsSigned { get; }
        event Action<PS.Auth.LocalUser> OnUserSigned;
        event Action OnSignedError;
        void SignIn();
    }
}
