/*
 * Analytic data context carrying character, equipped items, tutorial config and game id for battle
 * start.
 */
using Aftermath.ClientConfigs;

namespace Aftermath.Client.Analytics.Helpers
{
    public struct BattleStartDataContext : IAnalyticDataContext
    {
        public Character Character;
        public EquippableItems InventoryItems;
        public TutorialConfig TutorialConfig;
        public string GameId;
    }
}
