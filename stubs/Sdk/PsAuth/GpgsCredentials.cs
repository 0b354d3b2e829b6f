// Stand-in for the sign-in SDK's PS.Auth.GpgsCredentials (the Google Play Games credentials of a
// signed-in user): the id token the meta server's Google sign-in checks.
namespace PS.Auth
{
    public class GpgsCredentials
    {
        public GpgsCredentials(string idToken)
        {
            IdToken = idToken;
        }

        public string IdToken { get; private set; }
    }
}
