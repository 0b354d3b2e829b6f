/*
 * Sets up an explosive barrel view when it is created and refreshes its health on each update.
 * Health comes from the world state and barrel stats from the rule book, both keyed by the same
 * id.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.ExplosiveBarrels;
using Aftermath.Common.WorldState;

namespace Aftermath.Client.GamePlay.Presentation.ExplosiveBarrelsPresentation
{
    public sealed class ExplosiveBarrelComponentPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var barrelView = (ExplosiveBarrelView) view;
            barrelView.SpawnBarrel();
            UpdateBarrelHealth(gs, id, barrelView);
            var barrelLogic = gs.ProcessedState.RuleBook.ExplosiveBarrelStats[id];
            barrelView.SetDamageRadius(barrelLogic.DamageRadius);
            // RadiusPreview is divided by 100, so 25 gives a threshold of 0.25.
            barrelView.SetLowHpEffectThreshold(barrelLogic.RadiusPreview / 100f);
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var barrelView = (ExplosiveBarrelView) view;
            UpdateBarrelHealth(gs, id, barrelView);
        }

        private static void UpdateBarrelHealth(ProcessedGameStateData stateData, uint id,
            ExplosiveBarrelView barrelView)
        {
            var health = stateData.ProcessedState.WorldState.Health[id];
            // DisplayPercent is scaled by 1/100, so 40 becomes 0.4.
            barrelView.SetBarrelHealth(health.DisplayPercent / 100f);
        }
    }
}
