/*
 * For the local avatar with an aiming view, each update resolves CurrentTarget through the views
 * world and starts aiming at the resulting view. A missing target, a missing Health component, or
 * a target view that is not IAimable all end in StopAiming. This runs every frame, so aiming
 * follows the target's changes at once.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.Aiming;

namespace Aftermath.Client.GamePlay.Presentation.AimingAssist
{
    /// <summary>
    /// Highlights the local player's current target (its view, if it can be aimed at) and drops the
    /// highlight when the target is lost or the player dies.
    /// </summary>
    public sealed class AimComponentPresenter : IComponentPresenter
    {
        private readonly IPlayerAvatarIdService _avatarIdService;
        private readonly IViewsWorld _viewsWorld;

        public AimComponentPresenter(IPlayerAvatarIdService avatarIdService, IViewsWorld viewsWorld)
        {
            _avatarIdService = avatarIdService;
            _viewsWorld = viewsWorld;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            // Other avatars are skipped entirely.
            if (id != _avatarIdService.Get())
                return;

            var aiming = ((AvatarView) view).Aiming;
            if (aiming == null)
                return;

            var worldState = gs.ProcessedState.WorldState;
            var currentTarget = worldState.CurrentTarget[id];
            IAimable target = null;
            if (currentTarget != null && worldState.Health[id] != null)
            {
                // The as-cast gives null both for an unknown id and for a view that cannot be
                // aimed at, which stops aiming rather than failing.
                target = _viewsWorld.GetEntityView(currentTarget.Target.Id) as IAimable;
            }

            if (target != null)
            {
                aiming.StartAiming(target);
            }
            else
            {
                aiming.StopAiming();
            }
        }
    }
}
