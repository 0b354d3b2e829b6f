/*
 * Extension methods on ScoreModel's two per-player score dictionaries, one for teammates and one
 * for opponents. They sum a side's kills, or store a player's kills, deaths and assists. The
 * update methods report whether anything changed, so callers can skip work when a repeated score
 * arrives.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Models;

namespace Aftermath.Client.GamePlay.Models.Extensions {
    public static class ScoreModelExtension {
        public static uint ComputeKilledByTeammates(this ScoreModel model) {
            return ComputeKillCount(model.Teammates);
        }

        public static uint ComputeKilledByOpponents(this ScoreModel model) {
            return ComputeKillCount(model.Opponents);
        }
        
        public static bool UpdateTeammateScore(this ScoreModel model, uint playerId, uint kills, uint deaths, uint assists) {
            return UpdateScore(model.Teammates, playerId, kills, deaths, assists);
        }

        public static bool UpdateOpponentScore(this ScoreModel model, uint playerId, uint kills, uint deaths, uint assists) {
            return UpdateScore(model.Opponents, playerId, kills, deaths, assists);
        }

        /// <summary>
        /// Returns true for an unknown player or when any of the three counts differs, and then
        /// replaces the entry with a new PlayerScore. Identical values leave the entry untouched
        /// and return false.
        /// </summary>
        private static bool UpdateScore(IDictionary<uint, PlayerScore> teamScore, uint playerId, uint kills, uint deaths, uint assists) {
            var updated = false;
            PlayerScore playerScore;
            if (!teamScore.TryGetValue(playerId, out playerScore) || playerScore.Kills != kills || playerScore.Deaths != deaths
                || playerScore.Assists != assists) {
                teamScore[playerId] = new PlayerScore {
                    Kills = kills,
                    Deaths = deaths,
                    Assists = assists
                };
                updated = true;
            }
            return updated;
        }

        /// <summary>
        /// Adds up Kills over all entries; an empty dictionary gives 0.
        /// </summary>
        private static uint ComputeKillCount(Dictionary<uint, PlayerScore> teamScore) {
            uint result = 0;
            foreach (var key in teamScore.Keys) {
                result += teamScore[key].Kills;
            }
            return result;
        }
    }
}
