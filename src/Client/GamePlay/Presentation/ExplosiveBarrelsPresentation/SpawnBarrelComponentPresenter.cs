/*
 * Places a barrel spawn view at the center of the barrel stats its request points to. Each update
 * then passes it the time left until the spawn.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.ExplosiveBarrels;
using Aftermath.Common.WorldState;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.ExplosiveBarrelsPresentation
{
    public sealed class SpawnBarrelComponentPresenter : IComponentPresenter
    {
        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var spawner = gs.ProcessedState.WorldState.RequestSpawnBarrel[id];
            // The request carries BarrelStatsId, which keys the rule book's barrel stats; the
            // request id itself is not used for that lookup.
            var barrel = gs.ProcessedState.RuleBook.ExplosiveBarrelStats[spawner.BarrelStatsId];
            view.Transform
                .SetPositionAndRotation(barrel.Center.GetUnityPosition(), Quaternion.identity);
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var spawner = gs.ProcessedState.WorldState.RequestSpawnBarrel[id];
            // The difference is scaled by 1/30. A spawn time of 90 with a rendered time of 60
            // gives 1.0, and the value goes negative once rendered time passes the spawn time.
            var spawnTime = (spawner.Time - gs.RenderedWorldTime) * 0.033333335f;
            var spawnBarrelView = (SpawnBarrelView) view;
            spawnBarrelView.UpdateSpawnTime(spawnTime);
        }
    }
}
