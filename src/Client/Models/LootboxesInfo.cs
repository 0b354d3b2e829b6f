/*
 * Wraps a protobuf LootBoxes message and rebuilds a lookup of the player's available lootboxes by
 * id whenever a new raw message is assigned through ModelInfo. GetBetterLootbox reads that lookup
 * together with a config to choose one box. GetMaxItemsInDrop is a static lookup into the server
 * config.
 */
using System.Collections.Generic;
using System.Linq;
using Aftermath.Client.Models;
using Aftermath.ClientConfigs;

using Aftermath.Common;

namespace Aftermath.Client.Models
{
    public sealed class LootboxesInfo : ModelInfo<LootBoxes>
    {
        /// <summary>
        /// One entry per available box, holding its id and the amount held.
        /// </summary>
        public sealed class Lootbox
        {
            public string Id;
            public int Count;
        }

        public LootboxesInfo()
        {

        }

        /// <summary>
        /// Stays null until RawInfo is first assigned, so callers must set RawInfo before reading
        /// it.
        /// </summary>
        public Dictionary<string, Lootbox> Lootboxes { get; private set; }

        /// <summary>
        /// Returns the key with the highest config priority, or null when there are no entries.
        /// Because the test is &gt;=, a tie goes to the entry met later. For example, priorities 2
        /// and 2 pick the second key.
        /// </summary>
        public string GetBetterLootbox(LootboxesConfig config)
        {
            return Lootboxes.Count > 0 ? Lootboxes.Aggregate((l, r) =>
            {
                return config.GetLootBoxInfo(r.Key).Priority >= config.GetLootBoxInfo(l.Key).Priority ? r : l;
            }).Key : null;
        }

        /// <summary>
        /// лишь бы работало
        /// </summary>
        public static int GetMaxItemsInDrop(string id, ServerConfigModel serverConfigModel)
        {
            // Finds the first configured lootbox with this id. First throws
            // InvalidOperationException when no entry matches.
            var lootboxesConfig = serverConfigModel.ClientMetaConfig.LootBoxesConfig;
            var lootbox = lootboxesConfig.LootBoxes.First(i => i.Id.Value == id);
            return lootbox.MaxItems.Value;
        }

        protected override void Update()
        {
            // ToDictionary throws on a duplicate id in Available.
            Lootboxes = RawInfo.Available.ToDictionary(i => i.Id.Value, i =>
            new Lootbox()
            {
                Id = i.Id.Value,
                Count = i.Amount
            });
        }
    }
}
