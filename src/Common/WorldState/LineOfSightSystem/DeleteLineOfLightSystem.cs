/*
 * Removes every LineOfSight row, so only lines of sight created after this run remain in the world
 * state.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.LineOfSightSystem
{
    public class DeleteLineOfLightSystem : ExecutableSystem
    {
        public DeleteLineOfLightSystem()
        {
        }

        public override void Execute(GameState gs)
        {
            gs.WorldState.LineOfSight.Clear();
        }
    }
}
