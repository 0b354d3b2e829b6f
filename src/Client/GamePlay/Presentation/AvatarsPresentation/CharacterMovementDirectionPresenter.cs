/*
 * Shows a direction marker on the local player's avatar. The marker is active while the avatar has
 * a health component and points along its velocity while moving. Updates are skipped for other
 * entities and when VFX quality is Low, so in that case the marker keeps whatever state it last
 * had.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Utils;
using Aftermath.Graphics;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public sealed class CharacterMovementDirectionPresenter : IComponentPresenter
    {
        private readonly IPlayerAvatarIdService _avatarIdService;
        private readonly IProvider<VfxQualityType> _vfxQualityProvider;

        public CharacterMovementDirectionPresenter(IPlayerAvatarIdService avatarIdService, IProvider<VfxQualityType> vfxQualityProvider)
        {
            _avatarIdService = avatarIdService;
            _vfxQualityProvider = vfxQualityProvider;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            if (_avatarIdService.Get() != id || _vfxQualityProvider.Get() == VfxQualityType.Low)
            {
                return;
            }

            var avatarView = (AvatarView) view;
            var movement = gs.ProcessedState.WorldState.Movement[id];
            var isAvatarAlive = gs.ProcessedState.WorldState.Health[id] != null;
            // Visibility is set before the movement check, so the marker is hidden on death even
            // when no movement component exists.
            avatarView.DirectionView.gameObject.SetActive(isAvatarAlive);
            if (movement == null)
            {
                return;
            }

            // A zero velocity switches to the standing state without changing the marker's
            // heading.
            if (movement.Velocity.magnitude > 0)
            {
                var direction = movement.Velocity.normalized.GetUnityPosition();
                avatarView.DirectionView.transform.forward = direction;
                avatarView.DirectionView.SetMoving();
            }
            else
            {
                avatarView.DirectionView.SetStanding();
            }
        }
    }
}
