/*
 * Adds one GrenadeUsed, under each throwing-grenade component's key, for every component whose
 * finish time has been reached, on each tick that holds.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.Score
{
    public class GrenadeThrowScoreSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kvp in gs.WorldState.ThrowingGrenade)
            {
                if (gs.Time >= kvp.Value.FinishTime)
                {
                    var usage = gs.Score.GrenadeUsage[kvp.Key];
                    usage.GrenadeUsed++;
                }
            }
        }
    }
}
