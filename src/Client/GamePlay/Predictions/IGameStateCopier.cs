/*
 * Copies parts of one game state into another for an avatar: its player entities, or world health.
 */
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Predictions
{
    public interface IGameStateCopier
    {
        void CopyPlayerEntities(GameState from, GameState to, uint avatarId);

        void CopyWorldHealth(GameState from, GameState to, uint avatarId);
    }
}
