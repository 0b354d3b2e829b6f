/*
 * Creates, updates and removes views for BarrierShield components. Create, Update and Destroy pass
 * the world state's BarrierShield table to the base class helpers. CreateView takes a view from
 * the pool and starts it with the barrier radius and whether it is on the local player's side,
 * DestroyView stops it, and UpdateView forwards to the given component presenter.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.Barriers;
using Aftermath.Common;
using Aftermath.Common.WorldState;
using HostilityLayer = Aftermath.Common.WorldState.HostilityLayer;

namespace Aftermath.Client.GamePlay.Presentation.Barriers
{
    public class BarrierShieldEntityPresenter : EntityPresenter
    {
        private readonly BarrierShieldView.Pool _pool;
        private readonly IPlayerAvatarIdService _playerIdService;

        public BarrierShieldEntityPresenter(List<IComponentPresenter> componentPresenters, IViewsWorld viewsWorld, BarrierShieldView.Pool pool, IPlayerAvatarIdService playerIdService) : base(componentPresenters, viewsWorld)
        {
            _pool = pool;
            _playerIdService = playerIdService;
        }

        public override void Create(ProcessedGameStateData stateData)
        {
            CreateViews(stateData, stateData.ProcessedState.WorldState.BarrierShield);
        }

        public override void Update(ProcessedGameStateData stateData)
        {
            UpdateViews(stateData, stateData.ProcessedState.WorldState.BarrierShield);
        }

        public override void Destroy(ProcessedGameStateData stateData)
        {
            DeleteView(stateData, stateData.ProcessedState.WorldState.BarrierShield);
        }

        protected override IEntityView CreateView(ProcessedGameStateData stateData, uint componentId)
        {
            BarrierShieldView view = _pool.Spawn();

            BarrierShield barrierShield = stateData.ProcessedState.WorldState.BarrierShield[componentId];
            HostilityGroup hostility = stateData.ProcessedState.WorldState.HostilityGroup[componentId];
            // The local side is the team id of the RuleBook client entry indexed by the local
            // avatar id, cast to HostilityLayer so it can be compared with the barrier's layer.
            HostilityLayer localPlayerLayer = (HostilityLayer) (int) stateData.ProcessedState.RuleBook.Client[_playerIdService.Get()].Team.Id;

            // A barrier is friendly only when its hostility layer equals that value; any other
            // layer counts as not friendly.
            bool isFriend = hostility.HostilityLayer == localPlayerLayer;
            
            view.Play(barrierShield.BarrierRadius, isFriend, _pool);

            return view;
        }

        protected override void DestroyView(ProcessedGameStateData stateData, uint componentId, IEntityView view)
        {
            BarrierShieldView shieldView = (BarrierShieldView) view;
            // Stop is the only teardown done here; this method does not hand the view back to the
            // pool itself.
            shieldView.Stop();
        }

        protected override void UpdateView(ProcessedGameStateData stateData, uint componentId, IComponentPresenter presenter, IEntityView view)
        {
            presenter.UpdateComponent(stateData, componentId, view);
        }
    }
}
