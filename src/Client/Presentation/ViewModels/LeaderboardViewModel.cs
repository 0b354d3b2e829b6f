/*
 * Fills two fixed sets of three player score rows, one for teammates and one for opponents, from a
 * score model. The rows are created once in the constructor and reused. Each update sorts a side's
 * player ids by kills, deaths and assists, then writes each player into the row at the matching
 * rank. Bindings read the rows through properties that return a fresh copy of the lists.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Models;
using Aftermath.IoC.View;
using UnityWeld.Binding;
using Zenject;
using System.Linq;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class LeaderboardViewModel : ViewModel<ScoreModel>
    {
        /// <summary>
        /// Row count per side. A side's score dictionary with more entries than this would index
        /// past the end of the row list.
        /// </summary>
        private const int MaxTeamSize = 3;

        private readonly List<PlayerScoreViewModel> _teammatesScore = new List<PlayerScoreViewModel>(MaxTeamSize);
        private readonly List<PlayerScoreViewModel> _opponentsScore = new List<PlayerScoreViewModel>(MaxTeamSize);

        [Binding]
        public int KilledByTeammates { get; private set; }

        [Binding]
        public int KilledByOpponents { get; private set; }

        [Binding]
        public ICollection<PlayerScoreViewModel> TeammatesScore
        {
            // Returns a new list on each read, so bound consumers cannot alter the internal rows.
            get { return new List<PlayerScoreViewModel>(_teammatesScore); }
        }

        [Binding]
        public ICollection<PlayerScoreViewModel> OpponentsScore
        {
            get { return new List<PlayerScoreViewModel>(_opponentsScore); }
        }

        public LeaderboardViewModel(PlayerScoreViewModel.Factory playerScoreViewModelFactory)
        {
            for (var i = 0; i < MaxTeamSize; i++)
            {
                _teammatesScore.Add(playerScoreViewModelFactory.Create());
                _opponentsScore.Add(playerScoreViewModelFactory.Create());
            }
        }

        public override void UpdateModel(ScoreModel model)
        {
            base.UpdateModel(model);

            UpdateModels(_teammatesScore, model.Players, model.LocalPlayerId, model.Teammates);
            UpdateModels(_opponentsScore, model.Players, model.LocalPlayerId, model.Opponents);
        }

        /// <summary>
        /// Every id in score must also be in players, because names and classes are read from it.
        /// </summary>
        private static void UpdateModels(IList<PlayerScoreViewModel> viewModels, Dictionary<uint, PlayerInfo> players, 
                                            uint localPlayerId, Dictionary<uint, PlayerScore> score)
        {
            var sortedPlayers = score.Keys.ToArray();
            // Orders by more kills first, then fewer deaths, then more assists. For example, A at
            // 5/2/1 and B at 5/1/0 puts B first on deaths; with equal kills and deaths, 3 assists
            // beats 1.
            Array.Sort(sortedPlayers, (l, r) =>
            {
                if (score[l].Kills != score[r].Kills)
                {
                    return score[r].Kills.CompareTo(score[l].Kills);
                }
                if (score[l].Deaths != score[r].Deaths)
                {
                    return score[l].Deaths.CompareTo(score[r].Deaths);
                }

                return score[r].Assists.CompareTo(score[l].Assists);
            });

            // Rows beyond the number of players are not touched, so a never-filled row stays empty
            // and a row filled earlier keeps its old data.
            for (var i = 0; i < sortedPlayers.Length; i++)
            {
                var id = sortedPlayers[i];
                viewModels[i].UpdateModel(new PlayerScoreModel()
                {
                    IsLocal = id == localPlayerId,
                    PlayerName = players[id].Name,
                    PlayerClass = players[id].Class,
                    PlayerScore = score[id]
                });
            }
        }

        public class Factory : Factory<LeaderboardViewModel>
        {
        }
    }
}
