/*
 * Drives the grenade animations from world state on every update. Holding a grenade, or lowering
 * the current weapon, keeps the pick-up pose; otherwise that pose is cancelled. While a throw is
 * in progress the throw animation is triggered with a multiplier. For the local player only, the
 * multiplier is reduced by the lag reported by the lag-time provider.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public sealed class CharacterGrenadeAnimationPresenter : IComponentPresenter
    {
        private readonly IProvider<float> _lagTimeProvider;
        private readonly IPlayerAvatarIdService _playerAvatarIdService;

        public CharacterGrenadeAnimationPresenter(IProvider<float> lagTimeProvider,
                                                  IPlayerAvatarIdService playerAvatarIdService)
        {
            _lagTimeProvider = lagTimeProvider;
            _playerAvatarIdService = playerAvatarIdService;
        }

        void IComponentPresenter.InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        void IComponentPresenter.UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var avatarView = (AvatarView) view;
            var worldState = gs.ProcessedState.WorldState;
            var entity = worldState[id];
            var currentWeapon = entity.CurrentWeapon;

            if (entity.GrenadeInHand != null ||
                (currentWeapon != null && currentWeapon.Weapon.WeaponLowering != null))
            {
                avatarView.CharacterAnimationController.PickGrenade();
            }
            else
            {
                avatarView.CharacterAnimationController.CancelGrenade();
            }

            if (entity.ThrowingGrenade != null)
            {
                var animationMultiplier = 1f;
                if (CommonUtils.IsLocalPlayer(id, _playerAvatarIdService.Get()))
                {
                    var characterStats = worldState.CharacterStats[id];
                    var serverGrenadeThrowingTime = (float) characterStats.GrenadeThrowingTime;
                    var totalTimeWithLag = serverGrenadeThrowingTime + _lagTimeProvider.Get();
                    // Example: a throwing time of 20 and a lag of 5 give 20 / 25 = 0.8, and zero
                    // lag gives 1. Remote avatars keep the default of 1.
                    animationMultiplier = serverGrenadeThrowingTime / totalTimeWithLag;
                }

                avatarView.CharacterAnimationController.ThrowGrenade(animationMultiplier);
            }
        }
    }
}
