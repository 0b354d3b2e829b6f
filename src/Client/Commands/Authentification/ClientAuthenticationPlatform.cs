/*
 * Groups string constants that identify the platform a client authenticates through; the class
 * carries no state.
 */
namespace Aftermath.Client.Commands.Authentification
{
    public sealed class ClientAuthenticationPlatform
    {
        public const string GooglePlay = "gp";
        public const string GameCenter = "ios";
        public const string Unknown = "ios";

        public ClientAuthenticationPlatform()
        {
        }
    }
}
