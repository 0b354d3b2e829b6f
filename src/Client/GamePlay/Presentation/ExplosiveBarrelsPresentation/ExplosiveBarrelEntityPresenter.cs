/*
 * Presents explosive barrels from the world state's ExplosiveBarrel table on top of
 * EntityPresenter. A view is fetched from a provider keyed by the barrel's center, taken from the
 * rule book stats. Destroying a view plays its blow-up at the current VFX quality. Each update is
 * forwarded unchanged to the component presenter passed in.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.ExplosiveBarrels;
using Aftermath.Common.ECS;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState;
using Aftermath.Graphics;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.ExplosiveBarrelsPresentation
{
    public sealed class ExplosiveBarrelEntityPresenter : EntityPresenter
    {
        /// <summary>
        /// Provider that returns a barrel view for a 2D position.
        /// </summary>
        private readonly IProvider<Vector2, ExplosiveBarrelView> _barrelsProvider;
        /// <summary>
        /// Supplies the VFX quality read when a barrel blows up.
        /// </summary>
        private readonly IProvider<VfxQualityType> _qualityProvider;

        public ExplosiveBarrelEntityPresenter(List<IComponentPresenter> componentPresenters,
            IViewsWorld viewsWorld, IProvider<Vector2, ExplosiveBarrelView> barrelsProvider,
            IProvider<VfxQualityType> qualityProvider)
            : base(componentPresenters, viewsWorld)
        {
            _barrelsProvider = barrelsProvider;
            _qualityProvider = qualityProvider;
        }

        public override void Create(ProcessedGameStateData stateData)
            => CreateViews(stateData, stateData.ProcessedState.WorldState.ExplosiveBarrel);

        public override void Update(ProcessedGameStateData stateData)
            => UpdateViews(stateData, stateData.ProcessedState.WorldState.ExplosiveBarrel);

        public override void Destroy(ProcessedGameStateData stateData)
            => DeleteView(stateData, stateData.ProcessedState.WorldState.ExplosiveBarrel);

        protected override IEntityView CreateView(ProcessedGameStateData state, uint componentId)
        {
            // The position comes from the rule book's barrel stats for the same id, not from the
            // world state entry.
            var barrel = state.ProcessedState.RuleBook.ExplosiveBarrelStats[componentId];
            var coordinates = new Vector2(barrel.Center.x, barrel.Center.y);
            // If the provider returns null, the base class stores nothing and retries on the next
            // call.
            var barrelView = _barrelsProvider.Get(coordinates);
            return barrelView;
        }

        protected override void DestroyView(ProcessedGameStateData stateData,
            uint componentId,
            IEntityView view)
        {
            var explosiveBarrelView = (ExplosiveBarrelView) view;
            // Quality is read at destruction time, not at spawn time.
            explosiveBarrelView.BlowUpBarrel(_qualityProvider.Get());
        }

        protected override void UpdateView(ProcessedGameStateData stateData, uint componentId,
            IComponentPresenter presenter, IEntityView view)
        {
            presenter.UpdateComponent(stateData, componentId, view);
        }
    }
}
