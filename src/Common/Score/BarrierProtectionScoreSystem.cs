/*
 * On any tick where a barrier's finish time has been reached and it blocked some damage, credits
 * the owner with an effective grenade use and the blocked damage, and creates a GrenadeEfficiency
 * gameplay event entity.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.FloatingMessages;

namespace Aftermath.Common.Score
{
    public class BarrierProtectionScoreSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var kvp in gs.WorldState.BarrierShield)
            {
                if (kvp.Value.BarrierFinishTime <= gs.Time && kvp.Value.BlockedDamageByBarrier > 0)
                {
                    var usage = gs.Score.GrenadeUsage[kvp.Value.Owner.Id];
                    usage.GrenadeEffectiveUses++;
                    // Blocked damage is truncated to int, e.g. 12.7 adds 12.
                    usage.GrenadeDamage += (int)kvp.Value.BlockedDamageByBarrier;
                    gs.WorldState.CreateEntity().AddGameplayEvent(GameplayEventType.GrenadeEfficiency, kvp.Value.Owner);
                }
            }
        }
    }
}
