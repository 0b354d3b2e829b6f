/*
 * Level-table lookups over a CharacterLevelConfig, scanning LevelDefinitions linearly to decide
 * whether a level is the top one and how much experience a given level requires.
 */
using System.Linq;
using com.solvovel.aftermath.gameconfig.model.client.transport;

namespace Aftermat.Client.Core.Utilities
{
    public static class CharacterLevelConfigExtensions
    {
        /// <summary>
        /// True when no definition has a higher level, so an empty table also gives true; with
        /// definitions for levels 1 to 10, level 10 and level 12 both return true.
        /// </summary>
        public static bool IsLastLevel(this CharacterLevelConfig confing, int level)
        {
            return confing.LevelDefinitions.FirstOrDefault(i => i.Level.Value > level) == null;
        }

        public static int GetXpToLevel(this CharacterLevelConfig confing, int level)
        {
            var definition = confing.LevelDefinitions.FirstOrDefault(i => i.Level.Value == level);
            // Returns -1 when no definition has exactly this level, so callers must treat negative
            // results as "unknown level" rather than as an experience amount.
            return definition != null? definition.RequiredExperience.Value: -1;
        }
    }
}
