using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Shows the healing circle, sized to the heal radius, around a living avatar that heals others.
    /// </summary>
    public sealed class HealerRadiusPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var radiusView = ((AvatarView) view).HealerRadiusView;
            if (radiusView == null)
                return;

            var worldState = gs.ProcessedState.WorldState;
            var healer = worldState.Healer[id];
            var isHealing = healer != null && worldState.Health[id] != null;
            // Shown first: the circle, inactive until then, takes its line renderer when it wakes.
            AvatarEffectSwitch.Set(radiusView, isHealing);
            if (isHealing)
            {
                radiusView.SetSize(healer.HealRadius);
            }
        }
    }
}
