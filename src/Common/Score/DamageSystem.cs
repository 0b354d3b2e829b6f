/*
 * Scores each damage component: shield absorption goes to the victim's shield record, and damage
 * dealt without a medium goes to the weapon the source currently holds.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.Score
{
    public class DamageSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            foreach (var damage in gs.WorldState.Damage.ComponentValues)
            {
                if (damage.AbsorbedByShield > 0)
                {
                    var usage = gs.Score.ShieldUsage[damage.Victim.Id];
                    usage.DamageAbsorbed += (int)damage.AbsorbedByShield;
                }

                // Damage with a medium is not credited to any weapon here; weapon credit follows
                // what the source holds when this runs, and totals are truncated to int.
                if (damage.Medium == null)
                {
                    var currentWeapon = damage.Source.CurrentWeapon;
                    if (currentWeapon != null)
                    {
                        var weaponId = currentWeapon.Weapon.Id;
                        var weaponUsage = gs.Score.WeaponUsage[weaponId];
                        weaponUsage.DamageInflicted += (int)damage.Total;
                    }
                }
            }
        }
    }
}
