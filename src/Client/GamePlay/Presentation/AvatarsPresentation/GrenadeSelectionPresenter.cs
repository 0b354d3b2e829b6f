/*
 * For the local avatar, a grenade counts as selected while the avatar has Health and either holds
 * a grenade or is throwing one. The flag is stored on the shared grenade model in WeaponsInfo and
 * pushed to the weapon panel.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Marks the local player's grenade as selected from taking it in hand until the throw ends.
    /// </summary>
    public sealed class GrenadeSelectionPresenter : IComponentPresenter
    {
        private readonly IPlayerAvatarIdService _avatarIdService;
        private readonly WeaponsInfo _weaponsInfo;
        private readonly WeaponPanel _weaponPanel;

        public GrenadeSelectionPresenter(IPlayerAvatarIdService avatarIdService, WeaponsInfo weaponsInfo, WeaponPanel weaponPanel)
        {
            _avatarIdService = avatarIdService;
            _weaponsInfo = weaponsInfo;
            _weaponPanel = weaponPanel;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            if (id != _avatarIdService.Get())
                return;

            var worldState = gs.ProcessedState.WorldState;
            var isSelected = worldState.Health[id] != null &&
                             (worldState.GrenadeInHand[id] != null || worldState.ThrowingGrenade[id] != null);
            // The early return means the view model is refreshed only when the flag flips, not
            // every frame.
            if (_weaponsInfo.Grenade.IsActive == isSelected)
                return;

            // GrenadeHudPresenter fills the same model, so its fields go to the panel with this
            // update too.
            _weaponsInfo.Grenade.IsActive = isSelected;
            _weaponPanel.GrenadeViewModel.UpdateModel(_weaponsInfo.Grenade);
        }
    }
}
