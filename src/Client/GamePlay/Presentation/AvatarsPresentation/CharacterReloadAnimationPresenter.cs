/*
 * Drives the reload animation and the reload progress bar for avatars on every update. The local
 * player's avatar is timed with the processed state's current time and the others with the
 * rendered world time. The animation starts for any reloading avatar, but the progress bar is only
 * written for avatars on the local player's team.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public sealed class CharacterReloadAnimationPresenter : IComponentPresenter
    {
        private readonly IPlayerAvatarIdService _avatarIdProvider;

        public CharacterReloadAnimationPresenter(IPlayerAvatarIdService avatarIdProvider)
        {
            _avatarIdProvider = avatarIdProvider;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData stateData, uint id, IEntityView view)
        {
            var gameState = stateData.ProcessedState;
            var avatarView = (AvatarView) view;
            var currentWeapon = gameState.WorldState.CurrentWeapon[id];
            if (currentWeapon == null)
            {
                // Any avatar with no current weapon, on any team, has its progress reset.
                avatarView.ReloadView.Progress = 0;
                return;
            }

            var weapon = currentWeapon.Weapon;
            var reloading = gameState.WorldState.WeaponReloading[weapon.Id];
            var weaponStats = gameState.WorldState.WeaponStats[weapon.Id];

            var playerId = _avatarIdProvider.Get();

            var teamId = gameState.RuleBook.Client[id].Team.Id;
            var playerTeamId = gameState.RuleBook.Client[playerId].Team.Id;

            var time = id == playerId
                ? gameState.Time
                : stateData.RenderedWorldTime;

            if (reloading != null)
            {
                // The remaining ticks are divided by 30; for example, FinishTime 120 at time 90
                // passes 1.
                avatarView.CharacterAnimationController.StartReload((reloading.FinishTime - time) / 30f);

                // Without weapon stats the bar keeps its previous value during a reload.
                if (teamId == playerTeamId && weaponStats != null)
                {
                    avatarView.ReloadView.Progress = reloading.GetReloadProgress(time, weaponStats.ReloadTime);
                }
            }
            else
            {
                if (teamId == playerTeamId)
                {
                    avatarView.ReloadView.Progress = 0;
                }
            }
        }
    }
}
