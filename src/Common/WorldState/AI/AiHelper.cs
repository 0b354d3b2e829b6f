/*
 * Holds AI constants and process-wide static settings for bot difficulty. OverWriteBotConfig
 * copies eight tuning values from the static BotDifficultyConfig into the given config, and does
 * nothing while that static is null.
 */
using Aftermath.Common.RuleBook;
using Volatile;

namespace Aftermath.Common.WorldState.AI
{
    public static class AiHelper
    {
        public const int FindingRadiusWalkableNode = 1;
        public const int MaxGetPathInFrame = 1;
        public const uint NoTarget = 0;
        /// <summary>
        /// Same float.MinValue sentinel that ThrowGrenadeAction uses for its no-target angle.
        /// </summary>
        public const float NoAimMagnitudeCompressed = float.MinValue;
        
        public static Vector2 MinimumVector2 = new Vector2(float.MinValue, float.MinValue);

        public static BotDifficultyConfig BotDifficultyConfig;
        /// <summary>
        /// Static state shared by every caller in the process; AiInitSystem reads both this flag
        /// and BotDifficultyConfig when choosing a bot's difficulty.
        /// </summary>
        public static bool IsOverwriteEnabled = false;
        public static uint BotDifficulty = 1;

        public static void OverWriteBotConfig( BotDifficultyConfig config)
        {
            if(BotDifficultyConfig == null)
            {
                return;
            }

            config.ReactionChance = BotDifficultyConfig.ReactionChance;
            config.Precision = BotDifficultyConfig.Precision;
            config.GrenadeThrowingDelay = BotDifficultyConfig.GrenadeThrowingDelay;
            config.DoNothingProbability = BotDifficultyConfig.DoNothingProbability;
            config.DoNothingIntervalSeconds = BotDifficultyConfig.DoNothingIntervalSeconds;
            config.DropShootingProbability = BotDifficultyConfig.DropShootingProbability;
            config.DropSameTargetPeriodSeconds = BotDifficultyConfig.DropSameTargetPeriodSeconds;
            config.SwitchToBarrelShootingProbability = BotDifficultyConfig.SwitchToBarrelShootingProbability;
        }
    }
}
