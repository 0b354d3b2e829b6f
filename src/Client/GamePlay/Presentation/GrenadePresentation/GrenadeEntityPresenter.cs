/*
 * Presents grenades from the world state's Grenade table on top of EntityPresenter. A view is
 * taken from a pool by the owner avatar's class name, placed at the owner's position, filled with
 * the grenade's stats and given an ally or enemy look. On teardown, every exploding presenter gets
 * the view and acts only on the modes it handles; the view then goes back to the pool. Updates are
 * forwarded unchanged to the component presenter.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.GrenadePresentation.ExplosingPresenters;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.WorldState;

namespace Aftermath.Client.GamePlay.Presentation.GrenadePresentation
{
    public sealed class GrenadeEntityPresenter : EntityPresenter
    {
        /// <summary>
        /// Run on teardown in list order. Each one decides from the view's mode flags whether to
        /// act.
        /// </summary>
        private readonly List<IGrenadeExplodingPresenter> _grenadeExposingPresenters;
        /// <summary>
        /// Gives the local player's avatar id, used for the ally test.
        /// </summary>
        private readonly IPlayerAvatarIdService _avatarIdService;
        private readonly GrenadeView.Pool _pool;

        public GrenadeEntityPresenter(List<IComponentPresenter> componentPresenters,
            List<IGrenadeExplodingPresenter> grenadeExposingPresenters, IViewsWorld world, IPlayerAvatarIdService avatarIdService, GrenadeView.Pool pool)
            : base(componentPresenters, world)
        {
            _avatarIdService = avatarIdService;
            _pool = pool;
            _grenadeExposingPresenters = grenadeExposingPresenters;
        }

        public override void Create(ProcessedGameStateData stateData)
        {
            CreateViews(stateData, stateData.ProcessedState.WorldState.Grenade);
        }

        public override void Update(ProcessedGameStateData stateData)
        {
            UpdateViews(stateData, stateData.ProcessedState.WorldState.Grenade);
        }

        public override void Destroy(ProcessedGameStateData stateData)
        {
            DeleteView(stateData, stateData.ProcessedState.WorldState.Grenade);
        }

        protected override IEntityView CreateView(ProcessedGameStateData stateData, uint componentId)
        {
            var grenadeLogic = stateData.ProcessedState.WorldState.Grenade[componentId];
            // The owner's class name from the rule book picks which pooled grenade view to spawn.
            var avatarClassName = stateData.ProcessedState.RuleBook.Client[grenadeLogic.Owner.Id].ClassName;
            var view = _pool.Spawn(avatarClassName);
            // The view starts at the owner's position, not at a grenade position.
            view.transform.position = grenadeLogic.Owner.Transform.Position.GetUnityPosition();
            view.OwnerId = grenadeLogic.Owner.Id;
            // Stats are read from GrenadeStats under the same id and copied onto the view. The
            // exploding and radius presenters later read them from there.
            var grenadeStats = stateData.ProcessedState.WorldState.GrenadeStats[componentId];
            view.GrenadeBarrierDamageReduction = grenadeStats.GrenadeBarrierDamageReduction;
            view.GrenadeBarrierLifetime = grenadeStats.GrenadeBarrierLifetime;
            view.GrenadeBarrierMode = grenadeStats.GrenadeBarrierMode;
            view.GrenadeContactExplosingMode = grenadeStats.GrenadeContactExplosingMode;
            view.GrenadeExplosingDamageMode = grenadeStats.GrenadeExplosingDamageMode;
            view.GrenadeExplosingMaxDamage = grenadeStats.GrenadeExplosingMaxDamage;
            view.GrenadeExplosingMinDamage = grenadeStats.GrenadeExplosingMinDamage;
            view.GrenadeExplosingRadius = grenadeStats.GrenadeExplosingRadius;
            view.GrenadeExplosingTime = grenadeStats.GrenadeExplosingTime;
            view.GrenadeHealMode = grenadeStats.GrenadeHealMode;
            // The heal strength is cast to float for the view.
            view.GrenadeHealStrenght = (float) grenadeStats.GrenadeHealStrength;
            view.GrenadeHealLifetime = grenadeStats.GrenadeHealLifetime;
            // Ally if the owner's team id matches the local player's team id in the rule book.
            var isAlly = stateData.ProcessedState.RuleBook.Client[grenadeLogic.Owner.Id].Team.Id ==
                         stateData.ProcessedState.RuleBook.Client[_avatarIdService.Get()].Team.Id;
            view.SetAllyView(isAlly);
            return view;
        }

        protected override void DestroyView(ProcessedGameStateData stateData,
            uint componentId, IEntityView view)
        {
            // Exploding presenters run before Despawn, so they read the view's flags and position
            // first.
            for (var i = 0; i < _grenadeExposingPresenters.Count; i++)
                _grenadeExposingPresenters[i].Explode(stateData, componentId, view);
            _pool.Despawn((GrenadeView) view);
        }

        protected override void UpdateView(ProcessedGameStateData stateData,
            uint componentId, IComponentPresenter presenter, IEntityView view)
        {
            presenter.UpdateComponent(stateData, componentId, view);
        }
    }
}
