/*
 * Converts general game settings into rule book config components. Settings with a prefix fill the
 * Match, Character, Effects, Grenade and FloatingMessages configs on entity 1. The global bot
 * settings fill BotsCommonConfig on the same entity, and each bot difficulty gets a new entity of
 * its own with a BotDifficultyConfig.
 */
using Aftermath.Common.RuleBook;

namespace Aftermath.Common.ConfigParams.Settings
{
    public class RuleSettingsConvertor : IDataUnpacker
    {
        private readonly com.solvovel.aftermath.gameconfig.model.game.transport.GameServerConfig _config;

        public RuleSettingsConvertor(com.solvovel.aftermath.gameconfig.model.game.transport.GameServerConfig config)
        {
            _config = config;
        }

        public void Unpack(GameState gs)
        {
            var entity = gs.RuleBook.CreateEntity(1);
            // "Match.X" sets field X of MatchConfig; settings with other prefixes are ignored by
            // this call.
            Utilities.ConvertConfig("Match", typeof(MatchConfig), entity.AddMatchConfig(), _config.Settings);
            Utilities.ConvertConfig("Character", typeof(CharacterConfig), entity.AddCharacterConfig(), _config.Settings);
            Utilities.ConvertConfig("Effects", typeof(EffectsConfig), entity.AddEffectsConfig(), _config.Settings);
            Utilities.ConvertConfig("Grenade", typeof(GrenadeConfig), entity.AddGrenadeConfig(), _config.Settings);
            Utilities.ConvertConfig("FloatingMessages", typeof(FloatingMessagesConfig), entity.AddFloatingMessagesConfig(), _config.Settings);

            Utilities.ConvertConfig(typeof(BotsCommonConfig), entity.AddBotsCommonConfig(), _config.BotSettings.GlobalSettings);

            for (int i = 0; i < _config.BotSettings.Difficulties.Count; i++)
            {
                var bot = _config.BotSettings.Difficulties[i];
                // The difficulty id must be an integer string; int.Parse throws otherwise.
                var difficultyValue = int.Parse(bot.Id.Value);
                entity = gs.RuleBook.CreateEntity();

                var difficultyConfig = entity.AddBotDifficultyConfig();
                Utilities.ConvertConfig(typeof(BotDifficultyConfig), difficultyConfig, bot.Settings);
                // Assigned after the conversion, so the parsed id wins over any setting of the
                // same name.
                difficultyConfig.DifficultyValue = difficultyValue;
            }
        }
    }
}
