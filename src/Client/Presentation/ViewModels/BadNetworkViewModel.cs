/*
 * Raises a bindable Alert when the network looks bad, using thresholds read once from
 * BadNetworkConfig. Each UpdateModel compares the model's state-miss count and lead time against
 * them and sets Alert when either is exceeded.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.ClientConfigs;

using Aftermath.IoC.View;

using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class BadNetworkViewModel : ViewModel<BadNetworkModel>
    {
        public BadNetworkViewModel(BadNetworkConfig badNetworkConfig)
        {
            _leadTimeThreshold = badNetworkConfig.LeadTimeThreshold;
            _stateMissCountThreshold = badNetworkConfig.StateMissCountThreshold;
        }

        [Binding]
        public bool Alert
        {
            // Notifies only when the value actually flips, so repeated updates with the same
            // result raise nothing.
            get { return _alert; } private set
            {
                if (_alert != value)
                {
                    _alert = value;

                    OnPropertyChanged(nameof(Alert));
                }
            }
        }

        private bool _alert;
        private readonly int _leadTimeThreshold;
        private readonly int _stateMissCountThreshold;

        public override void UpdateModel(BadNetworkModel model)
        {
            base.UpdateModel(model);

            // Strictly greater: with a threshold of 3, a count of 3 gives no alert and 4 does.
            var stateMissAlert = model.StateMissCount > _stateMissCountThreshold;
            var leadTimeAlert = model.LeadTime > _leadTimeThreshold;

            Alert = stateMissAlert || leadTimeAlert;
        }
    }
}
