/*
 * Writes the game id into the MatchConfig on entity 1. That config has to exist already, as
 * RuleSettingsConvertor adds it; without it Unpack throws.
 */
using System;
using Aftermath.Common.RuleBook;

namespace Aftermath.Common.ConfigParams.Settings
{
    public class GameIdConverter : IDataUnpacker
    {
        private readonly string _gameId;

        public GameIdConverter(string gameId)
        {
            _gameId = gameId;
        }

        public void Unpack(GameState gameState)
        {
            MatchConfig matchConfig = gameState.RuleBook.MatchConfig[1];

            if (matchConfig == null)
            {
                throw new NullReferenceException("Match config is not added to rulebook");
            }

            matchConfig.GameId = _gameId;
        }
    }
}
