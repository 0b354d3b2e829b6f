/*
 * Presents pending barrel spawns, with one pooled view per entry in the world state's
 * RequestSpawnBarrel table. A view is taken from the pool when a request appears and returned to
 * it when the request leaves the table. Placement and timing are left to the component presenters,
 * and each update is forwarded to them unchanged.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.ECS;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState;
using Aftermath.Client.GamePlay.Views.ExplosiveBarrels;

namespace Aftermath.Client.GamePlay.Presentation.ExplosiveBarrelsPresentation
{
    public sealed class ExplosiveBarrelSpawnEntityPresenter : EntityPresenter
    {
        private readonly SpawnBarrelView.Pool _pool;

        public ExplosiveBarrelSpawnEntityPresenter(List<IComponentPresenter> componentPresenters,
            IViewsWorld viewsWorld,
            SpawnBarrelView.Pool pool)
            : base(componentPresenters, viewsWorld)
        {
            _pool = pool;
        }

        public override void Create(ProcessedGameStateData stateData)
            => CreateViews(stateData, stateData.ProcessedState.WorldState.RequestSpawnBarrel);

        public override void Update(ProcessedGameStateData stateData)
            => UpdateViews(stateData, stateData.ProcessedState.WorldState.RequestSpawnBarrel);

        public override void Destroy(ProcessedGameStateData stateData)
            => DeleteView(stateData, stateData.ProcessedState.WorldState.RequestSpawnBarrel);

        protected override IEntityView CreateView(ProcessedGameStateData state,
            uint componentId)
        {
            // The pooled view is returned as is. Neither the id nor the state is used here, so no
            // positioning happens at this point.
            var spawnBarrelView = _pool.Spawn();
            return spawnBarrelView;
        }

        protected override void DestroyView(ProcessedGameStateData state,
            uint componentId,
            IEntityView view)
        {
            // Returning the view to the pool is the whole teardown; no effect is played here.
            _pool.Despawn((SpawnBarrelView) view);
        }

        protected override void UpdateView(ProcessedGameStateData state,
            uint componentId,
            IComponentPresenter presenter,
            IEntityView view)
        {
            presenter.UpdateComponent(state, componentId, view);
        }
    }
}
