/*
 * Compares two game states for a given avatar id.
 */
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Reconciliation
{
    public interface IGameStateComparer
    {
        bool IsSame(GameState s1, GameState s2, uint avatarId);
    }
}
