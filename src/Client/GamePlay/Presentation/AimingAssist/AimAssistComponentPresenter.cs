/*
 * The cone is only ever drawn for the local player's avatar. Each update hides it when Health,
 * Aiming or CurrentWeapon is missing, or when the weapon has no stats. Otherwise the weapon's
 * stats shape the cone, and its type's view parameters pick the aiming feature and power colours.
 * Two flags, reloading and having a target, choose the colour scheme. The view parameters are
 * indexed by id once in the constructor, so each frame needs only a dictionary lookup.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.ClientConfigs;

namespace Aftermath.Client.GamePlay.Presentation.AimingAssist
{
    /// <summary>
    /// Draws the local player's aiming cone while it aims a weapon: reach and angles from the
    /// weapon's stats, the aiming features of its view type, colours for reloading and target
    /// tracking, and the power-shot charge.
    /// </summary>
    public sealed class AimAssistComponentPresenter : IComponentPresenter
    {
        private readonly IPlayerAvatarIdService _avatarIdService;
        private readonly AimingConeConfig _aimingConeConfig;
        private readonly Dictionary<string, WeaponViewParameters> _weaponViewParameters = new Dictionary<string, WeaponViewParameters>();

        public AimAssistComponentPresenter(IPlayerAvatarIdService avatarIdService, AimingConeConfig aimingConeConfig,
            WeaponTypeViewConfig weaponTypeViewConfig)
        {
            _avatarIdService = avatarIdService;
            _aimingConeConfig = aimingConeConfig;
            foreach (var parameters in weaponTypeViewConfig.WeaponViewParameterses)
            {
                // Indexer assignment, so an entry with a repeated Id replaces the earlier one
                // instead of throwing as Add would.
                _weaponViewParameters[parameters.Id] = parameters;
            }
        }

        /// <summary>
        /// Every avatar starts with its cone hidden, and only UpdateComponent for the local player
        /// shows it again.
        /// </summary>
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            ((AvatarView) view).AimAssistConeView.DisableCone();
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var coneView = ((AvatarView) view).AimAssistConeView;
            // Other avatars return here, so their cones stay as InitComponent left them.
            if (id != _avatarIdService.Get())
                return;

            var state = gs.ProcessedState;
            var worldState = state.WorldState;
            var currentWeapon = worldState.CurrentWeapon[id];
            if (worldState.Health[id] == null || worldState.Aiming[id] == null || currentWeapon == null)
            {
                coneView.DisableCone();
                return;
            }

            var weaponId = currentWeapon.Weapon.Id;
            // Stats are keyed by the weapon's id, not the avatar's.
            var stats = worldState.WeaponStats[weaponId];
            if (stats == null)
            {
                coneView.DisableCone();
                return;
            }

            var weaponType = state.RuleBook.ItemInstance[weaponId].ItemType.ItemType.Name;
            // A weapon type without view parameters leaves viewParameters null. The cone then
            // falls back to the Flashlight feature and the power indicator below is left
            // untouched.
            _weaponViewParameters.TryGetValue(weaponType, out var viewParameters);
            var feature = viewParameters != null ? viewParameters.WeaponAimingFeature : WeaponAimingFeature.Flashlight;

            // The precision cone angle is 0 whenever the precision bonus is off.
            coneView.SetCone(stats.CloseCombatAssistDistance, stats.ShotDistance, stats.ShootingConeAngle,
                stats.PrecisionBonusEnabled ? stats.PrecisionBonusConeAngle : 0f,
                stats.CloseCombatAssistAngle, stats.CloseCombatAssistDistance, feature);

            var colors = _aimingConeConfig.GetColorScheme(worldState.WeaponReloading[weaponId] != null,
                worldState.CurrentTarget[id] != null);
            coneView.SetConeColors(colors.LightColor, colors.LaserColor, colors.LineColor, colors.AccuracyColor);

            var charge = worldState.ClientWeaponChargeProgress[weaponId];
            // Charge progress shows only when power shots are enabled and a charge component
            // exists for the weapon. Otherwise the indicator is reset to 0 so an old charge does
            // not linger, and both branches need view parameters for the colour gradient.
            if (stats.PowershotEnabled && charge != null && viewParameters != null)
            {
                coneView.SetPowerIndicator(charge.Progress, viewParameters.PowershotColorOverTime);
            }
            else if (viewParameters != null)
            {
                coneView.SetPowerIndicator(0f, viewParameters.PowershotColorOverTime);
            }
        }
    }
}
