/*
 * Adds one to the WeaponUsage ActiveTime of each weapon held as a CurrentWeapon, keyed by that
 * weapon's entity id, so the counter counts executions spent equipped.
 */
namespace Aftermath.Common.Score
{
    using Aftermath.Common.ECS;

    public class WeaponUsageSystem : ExecutableSystem
    {
        public WeaponUsageSystem()
        {
        }

        public override void Execute(GameState gs)
        {
            foreach (var currentWeapon in gs.WorldState.CurrentWeapon.ComponentValues)
            {
                WeaponUsage weaponUsage = gs.Score.WeaponUsage[currentWeapon.Weapon.Id];
                weaponUsage.ActiveTime++;
            }
        }
    }
}
