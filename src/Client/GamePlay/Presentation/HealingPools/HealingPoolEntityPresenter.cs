/*
 * Manages views for healing pool entities. Create, Update and Destroy pass the world state's
 * HealingPool collection to the base class helpers CreateViews, UpdateViews and DeleteView. A new
 * view is spawned from the injected pool and started with the pool's healing radius and whether it
 * belongs to the local player's team. Destroying a view stops it, and updating runs the given
 * component presenter on it.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.HealingPool;
using Aftermath.Common.WorldState;

namespace Aftermath.Client.GamePlay.Presentation.HealingPools
{
    public class HealingPoolEntityPresenter : EntityPresenter
    {
        private readonly HealingPoolView.Pool _pool;
        private readonly IPlayerAvatarIdService _playerIdService;

        public HealingPoolEntityPresenter(List<IComponentPresenter> componentPresenters,
                                           IViewsWorld viewsWorld,
                                           HealingPoolView.Pool pool,
                                           IPlayerAvatarIdService playerIdService)
                : base(componentPresenters, viewsWorld)
        {
            _pool = pool;
            _playerIdService = playerIdService;
        }

        public override void Create(ProcessedGameStateData stateData)
        {
            CreateViews(stateData, stateData.ProcessedState.WorldState.HealingPool);
        }

        public override void Update(ProcessedGameStateData stateData)
        {
            UpdateViews(stateData, stateData.ProcessedState.WorldState.HealingPool);
        }

        public override void Destroy(ProcessedGameStateData stateData)
        {
            DeleteView(stateData, stateData.ProcessedState.WorldState.HealingPool);
        }

        protected override IEntityView CreateView(ProcessedGameStateData stateData, uint componentId)
        {
            // The same pool is also handed to Play with the view's settings.
            var view = _pool.Spawn();
            var healingPool = stateData.ProcessedState.WorldState.HealingPool[componentId];
            var healingPoolHostilityGroup = stateData.ProcessedState.WorldState.HostilityGroup[componentId];
            // The local player's team id from the rulebook client entry is cast to HostilityLayer.
            // isAlly is true only when that numeric value equals the pool's hostility layer.
            var localPlayerTeam = (HostilityLayer)
                stateData.ProcessedState.RuleBook.Client[_playerIdService.Get()].Team.Id;
            var isAlly = healingPoolHostilityGroup.HostilityLayer == localPlayerTeam;
            view.Play(healingPool.HealingRadius, isAlly, _pool);
            return view;
        }

        protected override void DestroyView(ProcessedGameStateData stateData, uint componentId, IEntityView view)
        {
            // The cast means any view reaching here must be one made by CreateView.
            var healingPoolView = (HealingPoolView)view;
            healingPoolView.Stop();
        }

        protected override void UpdateView(ProcessedGameStateData stateData, uint componentId, IComponentPresenter presenter, IEntityView view)
        {
            // Forwards the call unchanged, with the pool's entity id.
            presenter.UpdateComponent(stateData, componentId, view);
        }
    }
}
