/*
 * Client variant of the powershot system. Per-avatar calls run the full pass, and
 * UpdateWeaponDamage does nothing, so the floating damage multiplier is never written here.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState.Weapons
{
    public sealed class WeaponPowershotClientSystem : WeaponPowershotSystem
    {
        public WeaponPowershotClientSystem()
        {            
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            Execute(gs);
        }

        protected override void UpdateWeaponDamage(GameState gs, uint weaponId, WeaponStats weaponStats, WeaponDamageChanging weaponDamageChanging,
            float? damage)
        {
        }
    }
}
