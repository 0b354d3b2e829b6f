/*
 * Runs once for each newly equipped weapon carrying WeaponCustomisation and then queues that
 * component for deletion. Weapons with powershot or charge get a marker component, a floating
 * damage starting at the minimum modifier, and a Stay damage-change record stamped with the
 * current tick. Powershot wins when both modes are enabled.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.DamageSystems;

namespace Aftermath.Common.WorldState.Weapons
{
    public sealed class WeaponCustomisationSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            DeferredDeleter deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.WeaponCustomisation);
            foreach (uint id in gs.WorldState.WeaponCustomisation.ComponentIds)
            {
                Entity e = gs.WorldState[id];
                WeaponStats weaponStats = e.WeaponStats;
                if (weaponStats.PowershotEnabled || weaponStats.ChargeEnabled)
                {
                    float startValue = 0f;
                    if (weaponStats.PowershotEnabled)
                    {
                        e.AddWeaponPowershot();
                        startValue = weaponStats.PowershotMinDmgModifier;
                    }
                    else if (weaponStats.ChargeEnabled)
                    {
                        e.AddWeaponDamageCharge();
                        startValue = weaponStats.ChargeMinDmgModifier;
                    }

                    e.AddWeaponFloatingDamage(startValue);
                    e.AddWeaponDamageChanging(gs.Time, startValue, WeaponDamageChangeTrend.Stay);
                }

                // Deleted whether or not anything was added, so each weapon is set up only once.
                deleter.Delete(id);
            }
        }
    }
}
