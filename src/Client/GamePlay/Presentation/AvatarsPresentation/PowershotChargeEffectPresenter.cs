/*
 * Each update works out a charge that starts at zero and only rises when every piece is there: a
 * current weapon, a Health component, weapon stats with powershot enabled, and a charge record for
 * that weapon. The result switches the effect through AvatarEffectSwitch, and the charge is passed
 * on only when the effect is an Effect.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Views.Effects;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Plays the charge effect while the avatar's current weapon is a power-shot weapon with some
    /// charge built up, passing the charge (0..1) to the effect.
    /// </summary>
    public sealed class PowershotChargeEffectPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var worldState = gs.ProcessedState.WorldState;
            var progress = 0f;
            var currentWeapon = worldState.CurrentWeapon[id];
            // An avatar without a Health component shows no charge, even if its weapon still holds
            // one.
            if (currentWeapon != null && worldState.Health[id] != null)
            {
                var weaponId = currentWeapon.Weapon.Id;
                var stats = worldState.WeaponStats[weaponId];
                var charge = worldState.ClientWeaponChargeProgress[weaponId];
                if (stats != null && stats.PowershotEnabled && charge != null)
                {
                    progress = charge.Progress;
                }
            }

            var effect = ((AvatarView) view).GetEffect(EffectTypes.WeaponPowershotCharge);
            // A charge of exactly 0 counts as not charging, so the effect is off between shots.
            var isCharging = progress > 0f;
            AvatarEffectSwitch.Set(effect, isCharging);
            if (isCharging && effect is Effect chargeEffect)
            {
                chargeEffect.SetParams(progress);
            }
        }
    }
}
