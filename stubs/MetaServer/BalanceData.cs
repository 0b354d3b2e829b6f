// Stand-in meta server: the balance data (balance.json beside the program) and the client
// config (ClientMetaConfig) that GetConfig sends, built from it.
using System.Collections.Generic;
using System.IO;
using Google.Protobuf;
using Newtonsoft.Json;
using Client = com.solvovel.aftermath.gameconfig.model.client.transport;
using Model = com.solvovel.aftermath.gameconfig.model.transport;

namespace MetaServer
{
    public sealed class BalanceData
    {
        public sealed class StatData { public string id; public string op; public float value; }
        public sealed class LevelStats { public int level; public List<StatData> stats = new List<StatData>(); }
        public sealed class ClassData { public string id; public List<LevelStats> levels = new List<LevelStats>(); }
        public sealed class SlotData { public string id; public List<string> itemTypes = new List<string>(); }
        /// <summary>A part of an item's look: the client reads "body" (icon, model), weapons also "barrel" and "butt".</summary>
        public sealed class ViewData { public string id, model; }
        public sealed class ItemData
        {
            public string id, type, rarity, name, icon;
            public int level, power;
            public List<ViewData> view = new List<ViewData>();
            public List<StatData> stats = new List<StatData>();
        }
        public sealed class Amount { public string currency; public int amount; }
        public sealed class BoxAmount { public string id; public int amount; }
        public sealed class LootBoxData { public string id, visual; public int items; public Amount price; }
        public sealed class LevelData { public int level, experience; public string rewardLootBox; }
        public sealed class RankData { public string id; public int points; public string rewardLootBox; }
        public sealed class RewardData { public int experience, amount, rankPoints; public string currency; }
        public sealed class DailyData { public int games; public string lootBox; }
        public sealed class RangeData { public string id; public float min, max; }
        /// <summary>A hint's rule: one condition (by the client's condition id, with named params), or and/or of two, or not.</summary>
        public sealed class HintExpressionData
        {
            public string condition;
            public Dictionary<string, string> @params = new Dictionary<string, string>();
            public List<HintExpressionData> and, or;
            public HintExpressionData not;
        }
        public sealed class HintData { public string id; public HintExpressionData appearance, disappearance, mastery; }

        public int characterSlots, inventoryCapacity, grenadeGames;
        public List<string> maps = new List<string>();
        public List<ClassData> classes = new List<ClassData>();
        public List<SlotData> slots = new List<SlotData>();
        public List<ItemData> items = new List<ItemData>();
        public Dictionary<string, List<string>> starterItems = new Dictionary<string, List<string>>();
        public List<LootBoxData> lootBoxes = new List<LootBoxData>();
        public List<LevelData> levels = new List<LevelData>();
        public List<RankData> ranks = new List<RankData>();
        public List<Amount> startWallet = new List<Amount>();
        public List<BoxAmount> startLootBoxes = new List<BoxAmount>();
        public Dictionary<string, int> scrapRewards = new Dictionary<string, int>();
        public string scrapCurrency;
        public RewardData gameReward;
        public List<DailyData> dailyGames = new List<DailyData>();
        public List<RangeData> statRanges = new List<RangeData>();
        public List<HintData> hints = new List<HintData>();

        public static BalanceData Load(string path)
        {
            return JsonConvert.DeserializeObject<BalanceData>(File.ReadAllText(path));
        }

        /// <summary>balance.json beside the program (copied there at build).</summary>
        public static BalanceData LoadDefault()
        {
            return Load(Path.Combine(Path.GetDirectoryName(typeof(BalanceData).Assembly.Location), "balance.json"));
        }

        public ItemData FindItem(string id)
        {
            return items.Find(i => i.id == id);
        }

        public LootBoxData FindLootBox(string id)
        {
            return lootBoxes.Find(b => b.id == id);
        }

        public SlotData SlotForType(string itemType)
        {
            return slots.Find(s => s.itemTypes.Contains(itemType));
        }

        public byte[] BuildClientConfig()
        {
            var config = new Client.ClientMetaConfig
            {
                LootBoxesConfig = new Client.LootBoxesConfig(),
                LeaderboardConfig = new Client.LeaderboardConfig(),
                CharacterLevelConfig = new Client.CharacterLevelConfig(),
                LootBoxShopItemsConfig = new Client.LootBoxShopItemsConfig(),
                ProductsConfig = new Client.ProductsConfig(),
                HintsConfig = new Client.HintsConfig(),
            };
            foreach (LootBoxData box in lootBoxes)
            {
                config.LootBoxesConfig.LootBoxes.Add(new Client.LootBoxesConfig.Types.LootBox
                {
                    Id = new Client.LootBoxId { Value = box.id },
                    VisualId = new Client.LootBoxesConfig.Types.LootBox.Types.VisualId { Value = box.visual },
                    MaxItems = new Client.LootBoxesConfig.Types.LootBox.Types.ItemsInDrop { Value = box.items },
                });
                if (box.price != null)
                {
                    config.LootBoxShopItemsConfig.LootBoxShopItemConfig.Add(new Client.LootBoxShopItemsConfig.Types.LootBoxShopItemConfig
                    {
                        Id = new Client.LootBoxId { Value = box.id },
                        Price = new Client.CurrencyAmount { Id = new Client.CurrencyId { Value = box.price.currency }, Amount = box.price.amount },
                    });
                }
            }
            foreach (RankData rank in ranks)
            {
                config.LeaderboardConfig.Ranks.Add(new Client.LeaderboardConfig.Types.RankConfig
                {
                    RankId = new Client.LeaderboardConfig.Types.RankId { Value = rank.id },
                    PointsBarrier = new Client.LeaderboardConfig.Types.RankPoints { Value = rank.points },
                });
            }
            foreach (LevelData level in levels)
            {
                var definition = new Client.CharacterLevelConfig.Types.LevelDefinition
                {
                    Level = new Model.CharacterLevel { Value = level.level },
                    RequiredExperience = new Client.CharacterLevelConfig.Types.CharacterExperience { Value = level.experience },
                    // Every level has its reward entry (the level-up window reads it); a level without a box has none in it.
                    LevelReward = new Client.CharacterLevelConfig.Types.LevelReward(),
                };
                if (level.rewardLootBox != null)
                {
                    definition.LevelReward.LootBoxId = new Client.LootBoxId { Value = level.rewardLootBox };
                }
                config.CharacterLevelConfig.LevelDefinitions.Add(definition);
            }
            foreach (ClassData characterClass in classes)
            {
                var entry = new Model.CharacterClass { Id = new Model.CharacterClassId { Value = characterClass.id } };
                foreach (LevelStats level in characterClass.levels)
                {
                    var progression = new Model.CharacterClass.Types.LevelProgression { Level = new Model.CharacterLevel { Value = level.level } };
                    foreach (StatData stat in level.stats)
                    {
                        progression.Stats.Add(new Model.Stat { Id = new Model.Stat.Types.Id { Value = stat.id }, Op = ParseOp<Model.Stat.Types.Op>(stat.op), Value = stat.value });
                    }
                    entry.Levels.Add(progression);
                }
                config.Characters.Add(entry);
            }
            foreach (RangeData range in statRanges)
            {
                config.StatValueRanges.Add(new Client.StatValueRange { Id = new Model.Stat.Types.Id { Value = range.id }, Min = range.min, Max = range.max });
            }
            foreach (HintData hint in hints)
            {
                config.HintsConfig.Hints.Add(new Client.Hint
                {
                    Id = new Client.HintId { Value = hint.id },
                    Appearance = Expression(hint.appearance),
                    Disappearance = Expression(hint.disappearance),
                    Mastery = Expression(hint.mastery),
                });
            }
            return config.ToByteArray();
        }

        private static Client.HintExpression Expression(HintExpressionData data)
        {
            if (data.not != null)
            {
                return new Client.HintExpression { Not = new Client.HintExpression.Types.NotExpression { Expression = Expression(data.not) } };
            }
            if (data.and != null)
            {
                return new Client.HintExpression { And = new Client.HintExpression.Types.AndExpression { Left = Expression(data.and[0]), Right = Expression(data.and[1]) } };
            }
            if (data.or != null)
            {
                return new Client.HintExpression { Or = new Client.HintExpression.Types.OrExpression { Left = Expression(data.or[0]), Right = Expression(data.or[1]) } };
            }
            var condition = new Client.HintExpression.Types.HintCondition { Id = new Client.HintExpression.Types.HintConditionId { Value = data.condition } };
            foreach (KeyValuePair<string, string> param in data.@params)
            {
                condition.Params.Add(new Client.HintExpression.Types.Param { Name = param.Key, Value = param.Value });
            }
            return new Client.HintExpression { Condition = condition };
        }

        public static T ParseOp<T>(string op) where T : struct
        {
            // SET/ADD/PERCENT name the proto enum values Set/Add/Percent.
            return (T) System.Enum.Parse(typeof(T), op, true);
        }
    }
}
