/*
 * Runs the timed lowering of a weapon before a grenade is taken in hand. A WeaponLowering row with
 * FinishTime 0 is started on its first run by setting a finish tick from the owner's
 * SwitchToGrenadeTime. Once that tick is reached, the row is deleted, the weapon is marked
 * lowered, its character modifiers are removed and the owner gets GrenadeInHand. The per-avatar
 * overload handles only that avatar's current weapon.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState
{
    public sealed class LowerWeaponSystem : ExecutableSystem
    {
        public LowerWeaponSystem() { }

        public override void Execute(GameState gs)
        {
            var delLowering = gs.Pools.Deferred.GetDeleter(gs.WorldState.WeaponLowering);
            foreach (var lowering in gs.WorldState.WeaponLowering)
            {
                ExecuteWeaponLowering(gs, lowering.Key, lowering.Value, delLowering);
            }
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            var current = gs.WorldState.CurrentWeapon[avatarId];
            if (current != null)
            {
                var id = current.Weapon.Id;
                var lower = gs.WorldState.WeaponLowering[id];
                if (lower != null)
                {
                    var delLowering = gs.Pools.Deferred.GetDeleter(gs.WorldState.WeaponLowering);
                    ExecuteWeaponLowering(gs, id, lower, delLowering);
                }
            }
        }

        private static void ExecuteWeaponLowering(GameState gs, uint weaponId, WeaponLowering lowerWeapon, DeferredDeleter delLowering)
        {
            // A new row has FinishTime 0, so it passes this check on its first run and is started
            // below.
            if (gs.Time >= lowerWeapon.FinishTime)
            {
                var entity = gs.WorldState[weaponId];

                if (lowerWeapon.FinishTime == 0)
                {
                    var charStats = entity.Weapon.Owner.CharacterStats;
                    // Example: a SwitchToGrenadeTime of 0.5 at tick 100 gives a FinishTime of 115.
                    lowerWeapon.FinishTime = gs.Time + (int)(charStats.SwitchToGrenadeTime * 30f);
                    return;
                }


                delLowering.Delete(weaponId);
                entity.AddWeaponLowered();

                var weapon = entity.Weapon;
                // Modifiers are removed before GrenadeInHand is added to the owner.
                ItemModifiers.DelActiveCharacterModifiers(gs, weapon.Owner, weapon.ItemInstanceId, entity);
                weapon.Owner.AddGrenadeInHand();
            }
        }
    }
}
