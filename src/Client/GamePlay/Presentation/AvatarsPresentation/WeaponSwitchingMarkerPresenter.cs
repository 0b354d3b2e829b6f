/*
 * Drives the weapon-switch progress marker on the local player's avatar view. When the avatar has
 * a ChangeWeapon component, or its current weapon is lowering or rising, the marker is shown with
 * a progress value; otherwise it is hidden. Other entity ids are ignored.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.WorldState;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public sealed class WeaponSwitchingMarkerPresenter : IComponentPresenter
    {
        private readonly IPlayerAvatarIdService _playerAvatarIdService;

        public WeaponSwitchingMarkerPresenter(IPlayerAvatarIdService playerAvatarIdService)
        {
            _playerAvatarIdService = playerAvatarIdService;
        }
        
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }
        
        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            if(id != _playerAvatarIdService.Get()) return;
            
            // The cast throws if the local avatar's view is not an AvatarView.
            AvatarView avatarView = (AvatarView)view;
            WeaponSwitchView weaponSwitch = avatarView.WeaponSwitchView;
            ChangeWeapon changeWeapon = gs.ProcessedState.WorldState.ChangeWeapon[id];
            CurrentWeapon currentWeapon = gs.ProcessedState.WorldState.CurrentWeapon[id];
            WeaponLowering lowering = null;
            WeaponRising  rising = null ;

            // With no CurrentWeapon, only a ChangeWeapon can make the marker show.
            if (currentWeapon != null)
            {
                Entity weapon = currentWeapon.Weapon;
                lowering = weapon.WeaponLowering;
                rising =   weapon.WeaponRising;
            }            
            
            
            if (changeWeapon != null || lowering != null || rising != null)
            {
                float progress = 0;
                
                // ChangeWeapon takes priority over lowering, and lowering over rising; only the
                // first one present sets the progress.
                if(changeWeapon != null)
                    progress = changeWeapon.GetProgress(gs.ProcessedState.Time);
                else if(lowering != null)
                {
                    CharacterStats stats = gs.ProcessedState.WorldState.CharacterStats[id];
                    // The stat scaled by TICK_RATE and truncated gives the total ticks, and
                    // progress is elapsed ticks over that total: with 30 total and FinishTime 12
                    // ticks after the state's time, progress is (30 - 12) / 30 = 0.6. Rising does
                    // the same with SwitchFromGrenadeTime.
                    int maxWaitTimeInFrames = (int) (stats.SwitchToGrenadeTime *InitParameters.TICK_RATE);                    
                    progress = (maxWaitTimeInFrames-(lowering.FinishTime - gs.ProcessedState.Time))/ (float)(maxWaitTimeInFrames);
                }
                else
                {
                    CharacterStats stats = gs.ProcessedState.WorldState.CharacterStats[id];
                    int maxWaitTimeInFrames = (int) (stats.SwitchFromGrenadeTime *InitParameters.TICK_RATE);                    
                    progress = (maxWaitTimeInFrames-(rising.FinishTime - gs.ProcessedState.Time))/ (float)(maxWaitTimeInFrames);
                }
    
                weaponSwitch.Show();
                weaponSwitch.SetProgress(progress);
            }
            else
            {
                weaponSwitch.Hide();
            }
        }
    }
}
