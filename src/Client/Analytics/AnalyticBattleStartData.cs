/*
 * Plain record filled by BattleStartDataFiller and flattened by TrackBattleStart into one
 * battle_start event.
 */
namespace Aftermath.Client.Analytics
{
    public class AnalyticBattleStartData
    {
        public string GameId;
        public int SeenTutorialsPages;
        public System.Collections.Generic.IDictionary<string, string> SpawnEquipment;
        public System.Collections.Generic.IDictionary<string, string> InventoryEquipments;
    }
}
