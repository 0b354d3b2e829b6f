/*
 * Emits a PassiveHealingUsage gameplay event for each healer whose StartHealTick equals the
 * current tick. That equality holds on the first tick of a healing run when this system runs after
 * HelearSystem in the same tick.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.WorldState.FloatingMessages;

namespace Aftermath.Common.WorldState.Healing
{
    public class PassiveHealingFloatinMessageSystem : ExecutableSystem
    {
        public PassiveHealingFloatinMessageSystem() { }

        public override void Execute(GameState gs)
        {
            foreach (var healer in gs.WorldState.Healer)
            {
                if (healer.Value.StartHealTick == gs.Time)
                {
                    var entity = gs.WorldState.CreateEntity();
                    entity.AddGameplayEvent(GameplayEventType.PassiveHealingUsage, gs.WorldState[healer.Key]);
                }
            }
        }
    }
}
