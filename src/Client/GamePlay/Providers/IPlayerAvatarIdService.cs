/*
 * Stores the player's avatar id and provides it back.
 */
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Providers
{
    public interface IPlayerAvatarIdService : IProvider<uint>
    {
        void Set(uint avatarId);
    }
}
