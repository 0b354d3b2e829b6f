/*
 * Each update for the local avatar rewrites the shared grenade model in WeaponsInfo and pushes it
 * to the panel's grenade view model. The button therefore shows this state's class, unlock status
 * and cooldown.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Fills the local player's grenade button: the class's grenade, its cooldown and the seconds
    /// left of it, and whether grenades are unlocked for this match.
    /// </summary>
    public sealed class GrenadeHudPresenter : IComponentPresenter
    {
        private readonly IPlayerAvatarIdService _avatarIdService;
        private readonly WeaponsInfo _weaponsInfo;
        private readonly WeaponPanel _weaponPanel;
        private readonly MatchInfo _matchInfo;

        public GrenadeHudPresenter(IPlayerAvatarIdService avatarIdService, WeaponsInfo weaponsInfo, WeaponPanel weaponPanel,
            MatchInfo matchInfo)
        {
            _avatarIdService = avatarIdService;
            _weaponsInfo = weaponsInfo;
            _weaponPanel = weaponPanel;
            _matchInfo = matchInfo;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            if (id != _avatarIdService.Get())
                return;

            var state = gs.ProcessedState;
            var grenade = _weaponsInfo.Grenade;
            var className = state.RuleBook.Client[id].ClassName;
            // The class name serves as both the grenade's id and its class id.
            grenade.Id = className;
            grenade.ClassId = className;
            // Unlocked once games played reaches the threshold; for example, 3 played with 3
            // needed is unlocked.
            grenade.IsActiveInMatch = _matchInfo.GamesPlayed >= _matchInfo.GamesToUnlockGrenade;

            var stats = state.WorldState.CharacterStats[id];
            // Without stats, the Cooldown from an earlier update stays on the shared model.
            if (stats != null)
            {
                grenade.Cooldown = stats.GrenadeCooldownTime;
            }

            var cooldown = state.WorldState.GrenadeCooldown[id];
            // Remaining seconds count only while EndTime is after the current tick, and the value
            // reads 0 at or past it.
            grenade.CurrentCooldown = cooldown != null && cooldown.EndTime > state.Time
                ? (cooldown.EndTime - state.Time) * GameState.TickDurationSec
                : 0f;

            // GrenadeSelectionPresenter updates the same Grenade object and sets IsActive, which
            // this presenter leaves alone.
            _weaponPanel.GrenadeViewModel.UpdateModel(grenade);
        }
    }
}
