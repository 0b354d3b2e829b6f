/*
 * Converts raw DailyGames data into a played-game count, loot boxes keyed by id, and a reset time
 * on the local clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Aftermath.Client.Models
{
    public sealed class DailyGamesInfo : ModelInfo<DailyGames>
    {
        public sealed class Lootbox
        {
            public string Id;
            public int GamesRequired;
        }

        public int PlayedGames { get; private set; }
        public Dictionary<string, Lootbox> Lootboxes { get; private set; }

        public DateTime ResetTime { get; private set; }

        protected override void Update()
        {
            PlayedGames = RawInfo.Current.Value;
            // ToDictionary throws on a repeated loot box id, so each id must be unique.
            Lootboxes = RawInfo.LootBoxes.ToDictionary(i => i.Id.Value, i => new Lootbox
            {
                Id = i.Id.Value,
                GamesRequired = i.Required.Value,
            });
            // Measured from the local clock at the moment Update runs; a 90-minute TimeToReset
            // gives a time 90 minutes after that moment.
            ResetTime = DateTime.Now + RawInfo.TimeToReset.ToTimeSpan();
        }
    }
}
