// Stand-in for the sign-in SDK's PS.Auth.Auth (platform sign-in). There is no platform account
// here: sign-in answers "not signed in" with an exception, unless the host (--platform-user, as the
// device's sign-in dialog) or a test has put a user up with SetAvailableUser.
using System;

namespace PS.Auth
{
    public static class Auth
    {
        public const string ScopeDefault = "default";

        private static LocalUser s_availableUser;

        /// <summary>
        /// Nothing needs initialising, so the SDK is ready from the start and OnInitialized never
        /// has to fire.
        /// </summary>
        public static bool IsInitialized
        {
            get { return true; }
        }

        public static event Action<LocalUser> OnInitialized;

        public static LocalUser CurrentUser { get; private set; }

        public static bool IsSignedIn()
        {
            return CurrentUser != null;
        }

        public static void SignIn(string scope, Action<LocalUser, Exception> callback)
        {
            if (s_availableUser == null)
            {
                CurrentUser = null;
                callback(null, new InvalidOperationException("No platform account is signed in on this device"));
                return;
            }

            CurrentUser = s_availableUser;
            callback(CurrentUser, null);
        }

        public static void SignOut()
        {
            CurrentUser = null;
        }

        /// <summary>
        /// The account the next SignIn succeeds with (null: sign-in fails). The host and tests set it.
        /// </summary>
        public static void SetAvailableUser(LocalUser user)
        {
            s_availableUser = user;
            if (user == null)
            {
                CurrentUser = null;
            }
        }
    }
}
