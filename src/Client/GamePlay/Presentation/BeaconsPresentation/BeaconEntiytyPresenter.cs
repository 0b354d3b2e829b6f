/*
 * Manages views for Beacon components. Create, Update and Destroy hand the world state's Beacon
 * table to the base class helpers. Each beacon's view is fetched from the view provider by the
 * name in its BeaconStats, updates are forwarded to the given component presenter, and destroying
 * a view does nothing here.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.RuleBook;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState;


namespace Aftermath.Client.GamePlay.Presentation.BeaconsPresentation
{
    public sealed class BeaconEntiytyPresenter : EntityPresenter
    {
        private readonly IProvider<string, BeaconView> _beaconViewProvider;

        public BeaconEntiytyPresenter(List<IComponentPresenter> componentPresenters, IViewsWorld world, IProvider<string, BeaconView> beaconViewProvider) : base(componentPresenters, world)
        {
            _beaconViewProvider = beaconViewProvider;
        }
        
        public override void Create(ProcessedGameStateData stateData)
        {
            CreateViews(stateData, stateData.ProcessedState.WorldState.Beacon);
        }

        public override void Update(ProcessedGameStateData stateData)
        {
            UpdateViews(stateData, stateData.ProcessedState.WorldState.Beacon);
        }

        public override void Destroy(ProcessedGameStateData stateData)
        {
            DeleteView(stateData, stateData.ProcessedState.WorldState.Beacon);
        }

        protected override IEntityView CreateView(ProcessedGameStateData stateData, uint componentId)
        {
            Beacon beacon = stateData.ProcessedState.WorldState.Beacon[componentId];
            BeaconStats stats = stateData.ProcessedState.RuleBook.BeaconStats[beacon.StatsId];
            // Beacons whose stats share a name get their view from the same provider key.
            return _beaconViewProvider.Get(stats.Name);
        }
        
        /// <summary>
        /// No teardown happens here; the view came from the provider rather than being built by
        /// this presenter.
        /// </summary>
        protected override void DestroyView(ProcessedGameStateData gs, uint componentId, IEntityView view)
        {
            
        }
        
        protected override void UpdateView(ProcessedGameStateData stateData, uint componentId, IComponentPresenter presenter, IEntityView view)
        {
            presenter.UpdateComponent(stateData, componentId, view);
        }
    }
}
