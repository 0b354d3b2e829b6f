// Stand-in for the sign-in SDK's PS.Auth.GpgsCredentials (the Google Play Games sign-in tokens of a
// signed-in user).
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
