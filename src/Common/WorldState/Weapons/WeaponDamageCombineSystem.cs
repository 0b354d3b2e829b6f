/*
 * Computes the final damage for each ShotTarget and writes it with a damage type into that shot
 * target's ShotDamage. It starts from the weapon's ShotDamage and applies the floating multiplier,
 * the distance and orientation reductions, then barrier reduction between the shooter and target
 * positions. The shot target's WeaponDamageReduction component is queued for deletion once read,
 * so the reduction systems must run before this one each tick.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState.DamageSystems;

namespace Aftermath.Common.WorldState.Weapons
{
    public sealed class WeaponDamageCombineSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            DeferredDeleter deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.WeaponDamageReduction);
            foreach (var kv in gs.WorldState.ShotTarget)
            {
                uint shotTargetId = kv.Key;
                ShotTarget shotTarget = kv.Value;
                Entity targetEntity = shotTarget.TargetEntity;
                uint shotId = shotTarget.ShotEntity.Id;
                // ShotEntity is the weapon entity; its id keys Weapon, WeaponStats and
                // WeaponFloatingDamage.
                Weapon weapon = gs.WorldState.Weapon[shotId];
                Entity sourceEntity = weapon.Owner;
                Transform sourceTransform = sourceEntity.Transform;
                Transform targetTransform = targetEntity.Transform;
                WeaponStats weaponStats = gs.WorldState.WeaponStats[shotId];
                uint damage = weaponStats.ShotDamage;
                DamageSystems.DamageType damageType = DamageSystems.DamageType.Normal;
                float damageChargeProgress = 0f;
                WeaponFloatingDamage weaponFloatingDamage = gs.WorldState.WeaponFloatingDamage[shotId];
                if (weaponFloatingDamage != null)
                {
                    // Each multiplication is truncated to a whole uint. Example: 100 × 1.5 gives
                    // 150, then distance 0.5 and orientation 1.0 give 75.
                    damage = (uint) (damage * weaponFloatingDamage.Multiplier);
                    damageChargeProgress = weaponFloatingDamage.Progress;
                }

                WeaponDamageReduction weaponDamageReduction = gs.WorldState.WeaponDamageReduction[shotTargetId];
                damage = (uint) (damage * weaponDamageReduction.FromDistance *
                                 weaponDamageReduction.FromOrientation);

                // Any orientation factor above 1 marks the hit as Accurate.
                if (weaponDamageReduction.FromOrientation > 1f)
                    damageType = DamageSystems.DamageType.Accurate;

                deleter.Delete(shotTargetId);

                uint unreductedDamage = damage;
                damage = BarrierDamageUtils.GetBarrierReductedDamage(damage, shotId, sourceTransform.Position,
                    targetTransform.Position, gs, shotTarget.HostilityLayer);
                // A barrier reduction overrides the Accurate type, since only one type is stored.
                if (damage != unreductedDamage)
                    damageType = DamageSystems.DamageType.BarrierReducted;

                var shotDamage = gs.WorldState.ShotDamage[shotTargetId];
                shotDamage.Value = damage;
                shotDamage.DamageType = damageType;
                shotDamage.DamageChargeProgress = damageChargeProgress;
            }
        }
    }
}
