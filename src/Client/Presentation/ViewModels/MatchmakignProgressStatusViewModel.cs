/*
 * Maps a matchmaking slot's found or not-found state to a status icon from the matchmaking config
 * and notifies bindings.
 */
using Aftermath.IoC.View;
using UnityWeld.Binding;
using UnityEngine;
using Aftermath.Client.Models.Matchmaking;
using Aftermath.ClientConfigs;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public class MatchmakignProgressStatusViewModel : ViewModel<MatchmakingSlotStatusModel>
    {
        private readonly MatchmakingConfig _config;

        public MatchmakignProgressStatusViewModel(MatchmakingConfig config)
        {
            _config = config;
        }

        [Binding]
        public Sprite StatusIcon { get; private set; }

        public override void UpdateModel(MatchmakingSlotStatusModel model)
        {
            // The icon is the only state kept; each update replaces it and always raises a
            // notification.
            StatusIcon = _config.GetStatusIcon(model.PlayerIsFound);
            OnPropertyChanged("StatusIcon");
        }

        public sealed class Factory : Factory<MatchmakignProgressStatusViewModel> { }
    }
}
