/*
 * On each update, sets the radius preview of a grenade in explosion-damage mode to its explosion
 * radius, and deactivates the preview object otherwise. Init does nothing.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.Grenades;

namespace Aftermath.Client.GamePlay.Presentation.GrenadePresentation
{
    public class GrenadeDamageExplosingRadiusPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var grenade = (GrenadeView) view;
            // Runs every update, so SetRadius is called each tick for damage-mode grenades.
            if (grenade.GrenadeExplosingDamageMode)
                grenade.GrenadeDamageExplosingRadiusView.SetRadius(grenade.GrenadeExplosingRadius);
            else
                grenade.GrenadeDamageExplosingRadiusView.gameObject.SetActive(false);
        }
    }
}
