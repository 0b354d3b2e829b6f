/*
 * Create runs once per lifetime of the presenter, guarded by a flag that Dispose clears. It
 * records the local avatar id, makes empty teammate and opponent tables, fills in names and
 * classes from every rule-book client, and pushes the model to both view models. Update takes the
 * local team from that stored id and sorts each world-state score into teammates or opponents by
 * team. It ORs together the change flags the model returns, so both view models get at most one
 * push per frame.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Models.Extensions;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.Presentation.ViewModels;

namespace Aftermath.Client.GamePlay.Presentation.ScorePresentation
{
    /// <summary>
    /// Keeps the score model in step with the kills, deaths and assists of the world state, split
    /// into the local player's team and the opponents, and refreshes the HUD score and the
    /// leaderboard only when some player's score changed.
    /// </summary>
    public sealed class ScorePresenter : IEntityPresenter
    {
        private readonly ScoreModel _scoreModel;
        private readonly ScoreViewModel _scoreViewModel;
        private readonly LeaderboardViewModel _leaderboardViewModel;
        private readonly IPlayerAvatarIdService _avatarIdService;

        /// <summary>
        /// This flag keeps Create from replacing the dictionaries, and the scores in them, when it
        /// is called again; Dispose clears it so the next Create rebuilds them.
        /// </summary>
        private bool _initialized;

        public ScorePresenter(ScoreModel scoreModel, ScoreViewModel scoreViewModel, LeaderboardViewModel leaderboardViewModel,
            IPlayerAvatarIdService avatarIdService)
        {
            _scoreModel = scoreModel;
            _scoreViewModel = scoreViewModel;
            _leaderboardViewModel = leaderboardViewModel;
            _avatarIdService = avatarIdService;
        }

        public void Create(ProcessedGameStateData stateData)
        {
            if (_initialized)
                return;
            _initialized = true;

            var ruleBook = stateData.ProcessedState.RuleBook;
            _scoreModel.LocalPlayerId = _avatarIdService.Get();
            _scoreModel.Teammates = new Dictionary<uint, PlayerScore>();
            _scoreModel.Opponents = new Dictionary<uint, PlayerScore>();
            _scoreModel.Players = new Dictionary<uint, PlayerInfo>();
            foreach (var client in ruleBook.Client)
            {
                _scoreModel.Players[client.Key] = new PlayerInfo {Name = client.Value.Name, Class = client.Value.ClassName};
            }

            PushToViews();
        }

        public void Update(ProcessedGameStateData stateData)
        {
            var state = stateData.ProcessedState;
            var ruleBook = state.RuleBook;
            var localTeamId = ruleBook.Client[_scoreModel.LocalPlayerId].Team.Id;
            var updated = false;

            foreach (var score in state.WorldState.Score)
            {
                var client = ruleBook.Client[score.Key];
                // Scores for ids missing from the rule book's clients are skipped rather than
                // placed on a team.
                if (client == null)
                    continue;

                if (client.Team.Id == localTeamId)
                {
                    // The non-short-circuit |= still calls the update for every score, while the
                    // flag stays true once any player has changed.
                    updated |= _scoreModel.UpdateTeammateScore(score.Key, score.Value.Kills, score.Value.Deaths, score.Value.Assists);
                }
                else
                {
                    updated |= _scoreModel.UpdateOpponentScore(score.Key, score.Value.Kills, score.Value.Deaths, score.Value.Assists);
                }
            }

            if (updated)
            {
                PushToViews();
            }
        }

        public void Destroy(ProcessedGameStateData stateData)
        {
        }

        public void Dispose()
        {
            _initialized = false;
        }

        /// <summary>
        /// Both view models receive the same ScoreModel instance.
        /// </summary>
        private void PushToViews()
        {
            _scoreViewModel.UpdateModel(_scoreModel);
            _leaderboardViewModel.UpdateModel(_scoreModel);
        }
    }
}
