// Stand-in for the sign-in SDK's PS.Auth.LocalUser (the signed-in platform user).
namespace PS.Auth
{
    public class LocalUser
    {
        public LocalUser(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }
    }
}
