/*
 * Each update shows or stops a barrel's burning status, depending on whether any static burning
 * effect in the world state targets that barrel's id. Init does nothing.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.ExplosiveBarrels;

namespace Aftermath.Client.GamePlay.Presentation.ExplosiveBarrelsPresentation
{
    public class BarrelBurningEffectPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var isFireBurn = false;
            // Linear scan that stops at the first effect whose TargetId matches. With no match,
            // the barrel is treated as not burning.
            foreach (var fireSource in gs.ProcessedState.WorldState.StaticBurningEffect)
            {
                if (fireSource.Value.TargetId != id)
                    continue;
                isFireBurn = true;
                break;
            }

            var barrelView = (ExplosiveBarrelView) view;
            if (isFireBurn)
                barrelView.PlayBurningStatus();
            else
                barrelView.StopBurningStatus();
        }
    }
}
