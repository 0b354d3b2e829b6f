/*
 * Applies the avatar's current weapon to its view on every update. The weapon scheme from the
 * provider is stored on the gameplay view controller, and its animation type is passed to the
 * animation controller as an integer. Its reload sound is given to the reload sound view.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Views.UI.Components.Weapons;
using Aftermath.Common;
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public sealed class CurrentWeaponPresenter : IComponentPresenter
    {
        private readonly IProvider<WeaponScheme, uint, GameState> _weaponSchemeProvider;

        public CurrentWeaponPresenter(IProvider<WeaponScheme, uint, GameState> weaponSchemeProvider)
        {
            _weaponSchemeProvider = weaponSchemeProvider;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData stateData, uint id, IEntityView view)
        {
            var gameState = stateData.ProcessedState;
            var currentWeapon = gameState.WorldState.CurrentWeapon[id];
            // Without a current weapon, the previous scheme, animation and reload sound stay in
            // place.
            if (currentWeapon == null)
            {
                return;
            }

            var currentWeaponId = currentWeapon.Weapon.Id;
            var weaponScheme = _weaponSchemeProvider.Get(currentWeaponId, stateData.ProcessedState);
            var weaponType = weaponScheme.AnimationType;
            var avatarView = (AvatarView) view;
            avatarView.CharacterGameplayViewController.WeaponScheme = weaponScheme;
            avatarView.CharacterAnimationController.SetWeapon((int) weaponType);
            avatarView.ReloadSoundView.InitEffect(weaponScheme.ReloadSound);
        }
    }
}
