/*
 * Stores an avatar id. Get returns the value last passed to Set, or 0 before any Set.
 */
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Providers
{
    public sealed class PlayerAvatarService : IPlayerAvatarIdService
    {
        private uint _avatarId;

        public uint Get() => _avatarId;

        public void Set(uint avatarId)
        {
            _avatarId = avatarId;
        }
    }
}
