using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Marks the spot of each kill of the world state with a pooled kill view: a barrel icon when a
    /// barrel did it, a skull otherwise. The mark goes back to the pool with its kill.
    /// </summary>
    public sealed class KillEntityPresenter : EntityPresenter
    {
        private readonly KillView.Pool _pool;

        public KillEntityPresenter(List<IComponentPresenter> componentPresenters, IViewsWorld viewsWorld, KillView.Pool pool)
            : base(componentPresenters, viewsWorld)
        {
            _pool = pool;
        }

        public override void Create(ProcessedGameStateData stateData)
        {
            CreateViews(stateData, stateData.ProcessedState.WorldState.Kill);
        }

        public override void Update(ProcessedGameStateData stateData)
        {
            UpdateViews(stateData, stateData.ProcessedState.WorldState.Kill);
        }

        public override void Destroy(ProcessedGameStateData stateData)
        {
            DeleteView(stateData, stateData.ProcessedState.WorldState.Kill);
        }

        /// <summary>
        /// A kill whose victim has no place in this state gets its mark once the place is known.
        /// </summary>
        protected override bool CreationAllowed(uint componentId, ProcessedGameStateData stateData)
        {
            var kill = stateData.ProcessedState.WorldState.Kill[componentId];
            return kill.Target != null && kill.Target.Transform != null;
        }

        protected override IEntityView CreateView(ProcessedGameStateData stateData, uint componentId)
        {
            var worldState = stateData.ProcessedState.WorldState;
            var kill = worldState.Kill[componentId];
            var view = _pool.Spawn();
            view.Transform.position = kill.Target.Transform.Position.GetUnityPosition();

            var byBarrel = kill.Medium != null && worldState.ExplosiveBarrel[kill.Medium.Id] != null;
            view.SetIcon(byBarrel ? KillView.IconId.Barrel : KillView.IconId.Skull);
            return view;
        }

        protected override void DestroyView(ProcessedGameStateData stateData, uint componentId, IEntityView view)
        {
            _pool.Despawn((KillView) view);
        }

        protected override void UpdateView(ProcessedGameStateData stateData, uint componentId, IComponentPresenter presenter,
            IEntityView view)
        {
            presenter.UpdateComponent(stateData, componentId, view);
        }
    }
}
