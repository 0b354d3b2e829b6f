/*
 * InitComponent and UpdateComponent both move the muzzle flash and bullet sub-effects to the
 * shooter's view, which is looked up in the views world by ShooterId. InitComponent also aims the
 * effect at the target's view transform, or at null when there is no target or no view for it, and
 * starts playback if it is not already playing. UpdateComponent restarts the particles only for
 * shot types other than SingleShot, and only when the shot's ShotTime differs from the one stored
 * on the view.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.ShotsPresentation
{
    /// <summary>
    /// Starts a shot's effect at the shooter's muzzle aimed at its target, keeps the muzzle flash on
    /// the shooter while the shot lasts, and restarts the particles of a looping effect on each new
    /// shot time.
    /// </summary>
    public sealed class ShotComponentPresenter : IComponentPresenter
    {
        private readonly IViewsWorld _viewsWorld;

        public ShotComponentPresenter(IViewsWorld viewsWorld)
        {
            _viewsWorld = viewsWorld;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var shootingView = (IShootingView) view;
            var shot = gs.ProcessedState.WorldState.Shot[id];
            Place(shootingView, shot.ShooterId);
            var target = shot.Target != null ? _viewsWorld.GetEntityView(shot.Target.Id) : null;
            shootingView.SetTarget(target != null ? target.Transform : null);
            if (!shootingView.IsPlaying())
            {
                shootingView.Play();
            }
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var shootingView = (IShootingView) view;
            var shot = gs.ProcessedState.WorldState.Shot[id];
            Place(shootingView, shot.ShooterId);

            if (shootingView.ShotType != ShotType.SingleShot && shootingView.ShotTime != shot.ShotTime)
            {
                // Storing the new time before restarting means the particles restart once per new
                // shot time, not on every frame.
                shootingView.ShotTime = shot.ShotTime;
                shootingView.RestartParticles();
            }
        }

        private void Place(IShootingView shootingView, uint shooterId)
        {
            var shooterView = _viewsWorld.GetEntityView(shooterId) as AvatarView;
            // A shooter with no view, or with a view that is not an AvatarView, leaves the effect
            // where it was.
            if (shooterView == null)
                return;

            var muzzle = shooterView.ShotFxPoint != null ? shooterView.ShotFxPoint : shooterView.Transform;
            shootingView.SetPositionAndRotation(ShootingSubEffectId.MuzzleFlash, muzzle.position, muzzle.rotation);
            shootingView.SetPositionAndRotation(ShootingSubEffectId.Bullet, muzzle.position, muzzle.rotation);
        }
    }
}
