/*
 * Client variant of the charge system. Trends are still updated, but the weapon's floating damage
 * is never written. The per-avatar call runs the full pass.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.DamageSystems;

namespace Aftermath.Common.WorldState.Weapons
{
    public sealed class WeaponDamageChargeClientSystem : WeaponDamageChargeSystem
    {
        public override void Execute(GameState gs, uint avatarId)
        {
            Execute(gs);
        }

        protected override void UpdateWeaponDamage(GameState gs, uint weaponId, WeaponStats weaponStats,
            WeaponDamageChanging weaponDamageChanging, float? damage)
        {
        }
    }
}
