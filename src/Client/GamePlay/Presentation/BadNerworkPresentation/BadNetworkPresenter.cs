/*
 * Publishes connection-quality figures each update: the skipped tick count from the processed
 * state data, and the provider's lead time scaled by 1000 and rounded to an int, are written to
 * the model, which is then pushed to the view model. Create, Destroy and Dispose do nothing.
 */
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Common.Utils;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.BadNerworkPresentation
{
    public sealed class BadNetworkPresenter : IEntityPresenter
    {
        private readonly BadNetworkModel _badNetworkModel;
        private readonly BadNetworkViewModel _badNetworkViewModel;
        private readonly IProvider<float> _leadTimeProvider;

        public BadNetworkPresenter(BadNetworkModel badNetworkModel, BadNetworkViewModel badNetworkViewModel, IProvider<float> leadTimeProvider)
        {
            _badNetworkModel = badNetworkModel;
            _badNetworkViewModel = badNetworkViewModel;
            _leadTimeProvider = leadTimeProvider;
        }
        
        void IEntityPresenter.Create(ProcessedGameStateData stateData) { }

        void IEntityPresenter.Destroy(ProcessedGameStateData stateData) { }

        public void Update(ProcessedGameStateData stateData)
        {
            _badNetworkModel.StateMissCount = stateData.SkippedTickCount;
            // Example: a lead time of 0.0456 becomes 46.
            _badNetworkModel.LeadTime = Mathf.RoundToInt(_leadTimeProvider.Get() * 1000f);
            
            _badNetworkViewModel.UpdateModel(_badNetworkModel);
        }

        public void Dispose() { }
    }
}
