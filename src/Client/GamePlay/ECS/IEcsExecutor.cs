/*
 * Executes ECS logic on a game state for a given avatar id.
 */
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.ECS
{
    public interface IEcsExecutor
    {
        void Execute(GameState gameState, uint avatarId);
    }
}
