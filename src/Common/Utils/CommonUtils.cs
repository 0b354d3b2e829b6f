/*
 * Returns true exactly when the avatar id equals the local player's avatar id.
 */
namespace Aftermath.Common.Utils
{
    using WorldState;

    public static class CommonUtils
    {
        public static bool IsLocalPlayer(uint avatarEntityId, uint localPlayerAvatarEntityId)
        {
            return avatarEntityId == localPlayerAvatarEntityId;
        }
    }
}
