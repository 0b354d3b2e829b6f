/*
 * Runs on every execution over all healing pools. For each pool whose HealingFinishTime has been
 * reached and whose IsHealedOnce flag is set, it adds one effective use to the owner's grenade
 * usage score and creates a GrenadeEfficiency gameplay event entity for that owner.
 */
namespace Aftermath.Common.Score
{
    using Aftermath.Common.ECS;
    using Aftermath.Common.WorldState;
    using Aftermath.Common.WorldState.FloatingMessages;

    public sealed class HealingPoolEffectiveUsagesScoreSystem : ExecutableSystem
    {
        public HealingPoolEffectiveUsagesScoreSystem()
        {
        }

        public override void Execute(GameState gs)
        {
            foreach (var kpv in gs.WorldState.HealingPool)
            {
                var healingPool = kpv.Value;
                
                if (healingPool.HealingFinishTime <= gs.Time && healingPool.IsHealedOnce)
                {
                    // The owner's entity id selects the grenade usage entry, and the counter is
                    // incremented on that looked-up object.
                    var grenadeUsage = gs.Score.GrenadeUsage[healingPool.Owner.Id];
                    grenadeUsage.GrenadeEffectiveUses++;
                    
                    gs.WorldState.CreateEntity().AddGameplayEvent(GameplayEventType.GrenadeEfficiency, healingPool.Owner);
                }
                
            }
        }
    }
}
