/*
 * InitComponent starts the shield hidden. Each update then reads the Shield component and either
 * hides the view or shows it with Ap divided by Max.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Shows the shield while the avatar has shield points, sized by the share of its maximum.
    /// </summary>
    public sealed class ShieldPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            ((AvatarView) view).ShieldView.Hide();
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var shieldView = ((AvatarView) view).ShieldView;
            var shield = gs.ProcessedState.WorldState.Shield[id];
            // Checking for a Max of zero keeps the division below from dividing by zero; for
            // example, Ap 30 of Max 120 gives a strength of 0.25.
            if (shield == null || shield.Ap <= 0 || shield.Max == 0)
            {
                shieldView.Hide();
                return;
            }

            shieldView.Show();
            shieldView.SetStrangth(shield.Ap / (float) shield.Max);
        }
    }
}
