// Stand-in for the sign-in SDK's PS.Auth.LocalUser (the signed-in platform user).
namespace PS.Auth
{
    public class LocalUser
    {
        public LocalUser(string id, string name, string idToken = null)
        {
            Id = id;
            Name = name;
            GpgsCredentials = new GpgsCredentials(idToken);
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
        /// <summary>The platform's sign-in credentials; IdToken is the one the user was put up with (null: none).</summary>
        public GpgsCredentials GpgsCredentials { get; private set; }
    }
}
