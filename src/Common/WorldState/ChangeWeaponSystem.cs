/*
 * Moves each pending ChangeWeapon on by one step per tick, or only the given avatar's. Each phase
 * spends one tick setting its finish time and then waits for it. The change entry is deleted once
 * the new weapon is ready, or when it has no unholstering to wait for.
 */
using Aftermath.Common.ECS;

namespace Aftermath.Common.WorldState
{
    /// <summary>
    /// Carries out a weapon change: the old weapon holsters for HideWeaponDuration, then the new
    /// one becomes current and unholsters for ShowWeaponDuration, then gets ready. A FinishTime
    /// of zero means the step has just begun.
    /// </summary>
    public sealed class ChangeWeaponSystem : ExecutableSystem
    {
        public override void Execute(GameState gs)
        {
            var deleter = gs.Pools.Deferred.GetDeleter(gs.WorldState.ChangeWeapon);
            foreach (var kvp in gs.WorldState.ChangeWeapon)
            {
                Change(gs, kvp.Key, kvp.Value, deleter);
            }
        }

        public override void Execute(GameState gs, uint avatarId)
        {
            var change = gs.WorldState.ChangeWeapon[avatarId];
            if (change != null)
            {
                Change(gs, avatarId, change, gs.Pools.Deferred.GetDeleter(gs.WorldState.ChangeWeapon));
            }
        }

        private static void Change(GameState gs, uint avatarId, ChangeWeapon change, DeferredDeleter deleter)
        {
            var avatar = gs.WorldState[avatarId];
            var from = change.From;
            var to = change.To;

            var holstering = from.WeaponHolstering;
            if (holstering != null)
            {
                // The first tick of holstering only fixes the end time: a HideWeaponDuration of
                // 0.5 seconds ends 0.5 × Hz ticks later.
                if (holstering.FinishTime == 0)
                {
                    holstering.FinishTime = gs.Time + (int) (from.WeaponStats.HideWeaponDuration * GameState.Hz);
                    return;
                }

                if (gs.Time < holstering.FinishTime)
                {
                    return;
                }

                // At the swap, the old weapon's active modifiers are removed and the new one's are
                // added. The current weapon and the selected slot switch in the same step.
                from.DelWeaponHolstering();
                from.AddWeaponHolstered();
                ItemModifiers.DelActiveCharacterModifiers(gs, avatar, from.Weapon.ItemInstanceId, from);
                to.DelWeaponHolstered();
                to.AddWeaponUnholstering();
                avatar.CurrentWeapon.Weapon = to;
                avatar.SelectedWeaponSlot.Current = to.Weapon.Slot;
                ItemModifiers.AddActiveCharacterModifiers(gs, avatar, to.Weapon.ItemInstanceId, to);
            }

            // The swap falls through to here on the same tick, so unholstering starts right away.
            // When From has no holstering component, the change begins here.
            var unholstering = to.WeaponUnholstering;
            if (unholstering == null)
            {
                deleter.Delete(avatarId);
                return;
            }

            if (unholstering.FinishTime == 0)
            {
                unholstering.FinishTime = gs.Time + (int) (to.WeaponStats.ShowWeaponDuration * GameState.Hz);
                return;
            }

            if (gs.Time < unholstering.FinishTime)
            {
                return;
            }

            to.DelWeaponUnholstering();
            to.AddWeaponGetReady();
            deleter.Delete(avatarId);
        }
    }
}
