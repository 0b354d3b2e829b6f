/*
 * Computes a grenade target point for an entity within a GameState.
 */
using Volatile;

namespace Aftermath.Common.WorldState.AI.Interfaces {
    public interface IGrenadePointCalculation {
        Vector2 Calculate(Entity initiator, GameState gs);
    }
}
