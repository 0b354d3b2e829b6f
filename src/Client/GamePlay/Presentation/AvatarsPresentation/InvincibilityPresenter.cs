/*
 * Each update compares whether the world state has an Invincibility component for the avatar with
 * whether the view is already playing, so Play or Stop is called only when the two differ;
 * InitComponent leaves the view as it is.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Shows the invincibility look while the avatar has the Invincibility component.
    /// </summary>
    public sealed class InvincibilityPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var invincibilityView = ((AvatarView) view).InvincibilityView;
            var isInvincible = gs.ProcessedState.WorldState.Invincibility[id] != null;
            // Checking IsPlaying keeps a running effect from being restarted on every frame.
            if (isInvincible && !invincibilityView.IsPlaying)
            {
                invincibilityView.Play();
            }
            else if (!isInvincible && invincibilityView.IsPlaying)
            {
                invincibilityView.Stop();
            }
        }
    }
}
