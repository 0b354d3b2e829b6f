/*
 * Combines the barrier records for one shot source into a damage multiplier. Each
 * ShotDamageAfflicted record for sourceId whose entity still has a BarrierShield multiplies in (1
 * - reduction percent). With no records the result is 1.
 */
namespace Aftermath.Common.Utils
{
    using Aftermath.Common.WorldState;

    public static class DamageUtils
    {
        public static float GetDamageAffectedModifier(GameState gs, uint sourceId)
        {
            float modifier = 1;
            foreach (var shotDamageAfflicted in gs.WorldState.ShotDamageAfflicted.ComponentValues)
            {
                if (shotDamageAfflicted.SourceId != sourceId)
                    continue;

                var barrierShield = gs.WorldState.BarrierShield[shotDamageAfflicted.EntityId];
                if (barrierShield != null)
                {
                    // Two shields at 0.25 and 0.5 give 0.75 * 0.5 = 0.375.
                    modifier *= 1 - barrierShield.BarrierDamageReductionPercent;
                }
            }

            return modifier;
        }
    }
}
