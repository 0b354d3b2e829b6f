/*
 * Attaches DamageMarker components to the local avatar's existing view. Create, Update and Destroy
 * pass the DamageMarker table to the base helpers. CreateView returns the avatar's view from the
 * views world only for markers whose target is the local avatar, and null for all others; updates
 * go to the given component presenter.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.DamagePresentation
{
    public sealed class DamageMarkerEntityPresenter : EntityPresenter
    {
        private readonly IViewsWorld _viewsWorld;
        private readonly IPlayerAvatarIdService _playerAvatarIdService;

        public DamageMarkerEntityPresenter(
            List<IComponentPresenter> componentPresenters,
            IViewsWorld viewsWorld,
            IPlayerAvatarIdService playerAvatarIdService) : base(componentPresenters, viewsWorld)
        {
            _viewsWorld = viewsWorld;
            _playerAvatarIdService = playerAvatarIdService;
        }
        
        public override void Create(ProcessedGameStateData stateData)
        {
            CreateViews(stateData, stateData.ProcessedState.WorldState.DamageMarker);
        }

        public override void Update(ProcessedGameStateData stateData)
        {
            UpdateViews(stateData, stateData.ProcessedState.WorldState.DamageMarker);
        }

        public override void Destroy(ProcessedGameStateData stateData)
        {
            DeleteView(stateData, stateData.ProcessedState.WorldState.DamageMarker);
        }

        protected override IEntityView CreateView(ProcessedGameStateData stateData, uint componentId)
        {
            var marker = stateData.ProcessedState.WorldState.DamageMarker[componentId];
            // No view is built here; the returned view is the one already registered for the
            // target entity.
            return marker.Target.Id == _playerAvatarIdService.Get() ? _viewsWorld.GetEntityView(marker.Target.Id) : null;
        }

        protected override void UpdateView(ProcessedGameStateData stateData, uint componentId, IComponentPresenter presenter, IEntityView view)
        {
            presenter.UpdateComponent(stateData, componentId, view);
        }

        /// <summary>
        /// Nothing is released because the view belongs to the avatar, not to the marker.
        /// </summary>
        protected override void DestroyView(ProcessedGameStateData stateData, uint componentId, IEntityView view)
        {
            
        }
    }
}
