/*
 * Feeds each avatar's world-state velocity, and the facing direction derived from its transform
 * angle, into the animation controller on every update, converting both to Unity vectors.
 */
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Extensions;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public sealed class CharacterMovementAnimationPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var avatarView = (AvatarView) view;
            var worldState = gs.ProcessedState.WorldState;
            var movement = worldState.Movement[id];
            var transform = worldState.Transform[id];

            // Entities lacking either a movement or a transform component leave the animation
            // state unchanged for this update.
            if (movement == null || transform == null)
            {
                return;
            }

            var controller = avatarView.CharacterAnimationController;
            controller.OnMovementChangeState(movement.Velocity.ToUnityVector(),
                transform.Angle.GetDirection().ToUnityVector());
        }
    }
}
