using Aftermath.Client.Adapters;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Common;
using Aftermath.Common.RuleBook;
using Aftermath.Common.WorldState;
using Aftermath.Common.Extensions;

namespace Aftermath.Client.GamePlay.Adapters.Hints
{
    /// <summary>
    /// Tracks the ammo of the player's weapons: ammo in the clip per slot, a full reserve per slot,
    /// when the clips ran dry (int.MaxValue while some clip holds ammo), and when a reload finished.
    /// </summary>
    public class UpdateHintContextAmmoAdapter : IUpdateHintContextAdapter
    {
        private readonly IHintContext _hintContext;

        public UpdateHintContextAmmoAdapter(
            IHintContext hintContext)
        {
            _hintContext = hintContext;
        }

        public IHintContext Adapt(GameState gs, uint playerId)
        {
            if (gs.IsDead(playerId))
            {
                return _hintContext;
            }

            var appearance = _hintContext.AppearanceHintsStateModel;
            appearance.HasPrimaryAmmo = false;
            appearance.HasSecondaryAmmo = false;
            appearance.HasMaxPrimaryAmmo = false;
            appearance.HasMaxSecondaryAmmo = false;

            // The weapons the player held at the match start (collected by the init adapter).
            foreach (var weaponId in _hintContext.HelperHintsModel.WeaponIds)
            {
                var weapon = gs.WorldState.Weapon[weaponId];
                var ammo = gs.WorldState.WeaponAmmo[weaponId];
                if (weapon == null || ammo == null)
                {
                    continue;
                }

                var stats = gs.WorldState.WeaponStats[weaponId];
                var hasAmmo = ammo.AmmoInClip > 0;
                // A negative reserve is unlimited, so it is always full.
                var hasMaxReserve = stats != null && (ammo.AmmoInReserve < 0 || ammo.AmmoInReserve >= stats.MaxAmmoReserve);

                if (weapon.Slot == WeaponSlot.Primary)
                {
                    appearance.HasPrimaryAmmo = hasAmmo;
                    appearance.HasMaxPrimaryAmmo = hasMaxReserve;
                }
                else if (weapon.Slot == WeaponSlot.Secondary)
                {
                    appearance.HasSecondaryAmmo = hasAmmo;
                    appearance.HasMaxSecondaryAmmo = hasMaxReserve;
                }

                // A reload under way has its finish time once it started; the reload counts from
                // that tick, so the time since it is negative until the clip is full again.
                var reloading = gs.WorldState.WeaponReloading[weaponId];
                if (reloading != null && reloading.FinishTime != 0)
                {
                    _hintContext.DisappearanceHintsStateModel.LastTimeReloaded = reloading.FinishTime;
                }
            }

            // The time is set only on the transition out of ammo.
            if (!appearance.HasAmmo)
            {
                if (_hintContext.HelperHintsModel.WasHasAmmo)
                {
                    appearance.StartTimeNoHaveAmmo = gs.Time;
                }
            }
            else
            {
                appearance.StartTimeNoHaveAmmo = int.MaxValue;
            }

            _hintContext.HelperHintsModel.WasHasAmmo = appearance.HasAmmo;

            return _hintContext;
        }
    }
}
