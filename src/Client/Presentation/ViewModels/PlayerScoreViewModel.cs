/*
 * Shows one leaderboard row: a player's name, class icon, kills, deaths, assists, kill ratio and
 * local-player flag, or an empty state when given a null model. The row starts empty and stays so
 * until the first non-null update, which fills and notifies all values at once.
 */
using System.Linq;
using Aftermath.Client.GamePlay.Models;
using Aftermath.ClientConfigs;
using Aftermath.IoC.View;
using UnityWeld.Binding;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class PlayerScoreViewModel : ViewModel<PlayerScoreModel>
    {
        private readonly ClientConfig _clientConfig;

        public PlayerScoreViewModel(ClientConfig clientoConfig)
        {
            _clientConfig = clientoConfig;
            IsEmpty = true;
        }

        [Binding]
        public string PlayerName { get; private set; }

        [Binding]
        public Sprite ClassIcon { get; private set; }

        [Binding]
        public int Kills { get; private set; }

        [Binding]
        public int Deaths { get; private set; }

        [Binding]
        public int Assists { get; private set; }

        [Binding]
        public float Ratio { get; private set; }

        [Binding]
        public bool IsEmpty { get; private set; }

        [Binding]
        public bool IsLocal { get; private set; }

        public override void UpdateModel(PlayerScoreModel model)
        {
            base.UpdateModel(model);
            // A null model only switches the row to empty; the other properties keep their old
            // values behind IsEmpty.
            IsEmpty = model == null;
            OnPropertyChanged("IsEmpty");
            if (model == null)
            {
                return;
            }

            PlayerName = Model.PlayerName;
            // First throws InvalidOperationException if no character description has this class
            // id.
            ClassIcon = _clientConfig.CharacterDescription.First(config => config.UniqueId == Model.PlayerClass).ClassSmallIcon;
            Kills = (int)model.PlayerScore.Kills;
            Deaths = (int)model.PlayerScore.Deaths;
            Assists = (int)model.PlayerScore.Assists;
            // Kills divided by deaths, with 0 deaths counted as 1, rounded to one decimal: 7 and 3
            // give 2.3, and 4 and 0 give 4.0.
            Ratio = (float)System.Math.Round(Kills / (Deaths != 0 ? Deaths : 1.0), 1);
            IsLocal = Model.IsLocal;
            OnPropertiesChanged("PlayerName", "ClassIcon", "Kills", "Deaths", "Assists", "Ratio", "IsLocal");
        }

        public sealed class Factory : Factory<PlayerScoreViewModel> { }
    }
}
