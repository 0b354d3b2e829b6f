/*
 * The base class drives create, update and delete over the world state's AmmoPowerUp table, and
 * this class supplies only the view lookup and teardown. Views are not spawned: CreateView asks
 * the provider for the view at the power-up's stats centre, so which view is found depends on the
 * provider matching that point.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Utils;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.AmmoPowerUpPresentation
{
    /// <summary>
    /// Ammo power-ups are placed in the map scene; each power-up of the world state is matched to
    /// the scene view standing at its stats' centre. A removed power-up shows as picked up.
    /// </summary>
    public sealed class AmmoPowerUpEntityPresenter : EntityPresenter
    {
        private readonly IProvider<Vector2, AmmoPowerUpView> _viewProvider;

        public AmmoPowerUpEntityPresenter(List<IComponentPresenter> componentPresenters, IViewsWorld viewsWorld,
            IProvider<Vector2, AmmoPowerUpView> viewProvider)
            : base(componentPresenters, viewsWorld)
        {
            _viewProvider = viewProvider;
        }

        public override void Create(ProcessedGameStateData stateData)
        {
            CreateViews(stateData, stateData.ProcessedState.WorldState.AmmoPowerUp);
        }

        public override void Update(ProcessedGameStateData stateData)
        {
            UpdateViews(stateData, stateData.ProcessedState.WorldState.AmmoPowerUp);
        }

        public override void Destroy(ProcessedGameStateData stateData)
        {
            DeleteView(stateData, stateData.ProcessedState.WorldState.AmmoPowerUp);
        }

        protected override IEntityView CreateView(ProcessedGameStateData stateData, uint componentId)
        {
            var state = stateData.ProcessedState;
            var stats = state.RuleBook.AmmoPowerUpStats[state.WorldState.AmmoPowerUp[componentId].StatsId];
            // Only x and y of the centre are used, as the Vector2 key for the provider.
            return _viewProvider.Get(new Vector2(stats.Center.x, stats.Center.y));
        }

        /// <summary>
        /// The view is not destroyed or returned anywhere; removal only plays the pick-up, so the
        /// scene object stays in place.
        /// </summary>
        protected override void DestroyView(ProcessedGameStateData stateData, uint componentId, IEntityView view)
        {
            ((AmmoPowerUpView) view).PickUpAmmo();
        }

        protected override void UpdateView(ProcessedGameStateData stateData, uint componentId, IComponentPresenter presenter,
            IEntityView view)
        {
            // Each component presenter gets the same id and view on every update.
            presenter.UpdateComponent(stateData, componentId, view);
        }
    }
}
