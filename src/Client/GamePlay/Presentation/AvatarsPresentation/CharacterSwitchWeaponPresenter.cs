/*
 * Starts the weapon-switch animation and selects its sound when the avatar's world state holds a
 * change-weapon component whose outgoing weapon is holstering. The sound event depends on the slot
 * of the weapon being switched to. The remaining holstering time is measured against the processed
 * state's time for the local player and against the rendered world time for others.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.ClientConfigs;
using Aftermath.Common.RuleBook;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public sealed class CharacterSwitchWeaponPresenter : IComponentPresenter
    {
        private readonly IPlayerAvatarIdService _avatarIdService;
        private readonly SoundsConfig _soundsConfig;

        public CharacterSwitchWeaponPresenter(IPlayerAvatarIdService avatarIdService, SoundsConfig soundsConfig)
        {
            _avatarIdService = avatarIdService;
            _soundsConfig = soundsConfig;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }
 
        public void UpdateComponent(ProcessedGameStateData stateData, uint id, IEntityView view)
        {
            var avatarView = (AvatarView) view;
            var gameState = stateData.ProcessedState;
            var changeWeapon = gameState.WorldState.ChangeWeapon[id];
            var time = id == _avatarIdService.Get()
                ? gameState.Time
                : stateData.RenderedWorldTime;
            // Nothing happens when no switch is in progress or when the outgoing weapon has no
            // holstering component.
            if (changeWeapon != null)
            {
                var weaponHolstering = changeWeapon.From.WeaponHolstering;
                if (weaponHolstering != null)
                {
                    var weapon = changeWeapon.To.Weapon;
                    if (weapon.Slot == WeaponSlot.Secondary)
                    {
                        avatarView.CharacterView.SwitchSoundEffect.Event =
                            _soundsConfig.GetEventBySoundId("SwitchToSecondaryWeapon");
                    }
                    else if (weapon.Slot == WeaponSlot.Primary)
                    {
                        avatarView.CharacterView.SwitchSoundEffect.Event =
                            _soundsConfig.GetEventBySoundId("SwitchToPrimaryWeapon");
                    }
                    else
                    {
                        // Any slot other than Secondary or Primary uses the default-weapon sound.
                        avatarView.CharacterView.SwitchSoundEffect.Event =
                            _soundsConfig.GetEventBySoundId("SwitchToDefaultWeapon");
                    }

                    // The remaining holstering ticks are divided by 30; for example, FinishTime 75
                    // at time 60 gives 0.5. The incoming weapon's show duration is passed through
                    // unchanged.
                    var holsteringAnimation =
                        (weaponHolstering.FinishTime - time) / 30f;
                    var showWeaponDuration = changeWeapon.To.WeaponStats.ShowWeaponDuration;
                    avatarView.CharacterAnimationController.StartSwitchWeapon(holsteringAnimation, showWeaponDuration);
                }
            }
        }
    }
}
