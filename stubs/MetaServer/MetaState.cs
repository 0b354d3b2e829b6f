// Stand-in meta server: the in-memory state that the requests read and change.
using System;
using System.Collections.Generic;

namespace MetaServer
{
    public sealed class MetaState
    {
        public sealed class CharacterState
        {
            public int Id;
            public string ClassId;
            public int Level = 1;
            public int Experience;
            /// <summary>The first gained level not yet acknowledged; its reward waits for the acknowledgement.</summary>
            public int? PendingLevelUp;
            public int AcknowledgedLevel = 1;
            public readonly List<Item> Inventory = new List<Item>();
            /// <summary>Slot id to the id of the item in it.</summary>
            public readonly Dictionary<string, string> Equipped = new Dictionary<string, string>();
            public int RankPoints;
            public string PendingRankChangeFrom;
            public string PendingRankReward;
            public int DailyGamesPlayed;
            public DateTime DailyReset;
        }

        public sealed class Account
        {
            public string Id;
            public string InstallToken;
            public string Name;
            public readonly Dictionary<string, int> Wallet = new Dictionary<string, int>();
            public readonly Dictionary<string, int> LootBoxes = new Dictionary<string, int>();
            public readonly List<CharacterState> Characters = new List<CharacterState>();
            public int ActiveCharacterId;
            public string TutorialData;
            public int PlayedGames;
            public bool InMatchmaking;
            /// <summary>Platform sign-ins linked to the account: platform type ("gp") to the platform user's id.</summary>
            public readonly Dictionary<string, string> Externals = new Dictionary<string, string>();
            public DateTime LastActivity = DateTime.UtcNow;
        }

        public sealed class GameRecord
        {
            public string Id;
            public string AccountId;
            public int CharacterId;
            public string MapId;
            /// <summary>Filled on the first GetGameResult, then answered again as it is.</summary>
            public GetGameResultResponse Result;
        }

        public readonly Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
        public readonly Dictionary<string, string> AccountsByToken = new Dictionary<string, string>();
        public readonly Dictionary<string, GameRecord> Games = new Dictionary<string, GameRecord>();
        private int _nextId;

        public MetaState(BalanceData balance, int gameServerPort)
        {
            Balance = balance;
            GameServerPort = gameServerPort;
            Random = new Random(1);
        }

        public BalanceData Balance { get; private set; }
        public int GameServerPort { get; private set; }
        public Random Random { get; private set; }
        /// <summary>The oldest client version served (null: any version).</summary>
        public string MinClientVersion { get; set; }

        public string NewId(string prefix)
        {
            return prefix + "-" + NewNumber();
        }

        /// <summary>A numeric id (character ids are numbers in the protocol), from the same counter.</summary>
        public int NewNumber()
        {
            return ++_nextId;
        }

        public Account CreateAccount()
        {
            var account = new Account { Id = NewId("account"), InstallToken = Guid.NewGuid().ToString("N") };
            foreach (BalanceData.Amount amount in Balance.startWallet)
            {
                account.Wallet[amount.currency] = amount.amount;
            }
            foreach (BalanceData.BoxAmount boxes in Balance.startLootBoxes)
            {
                account.LootBoxes[boxes.id] = boxes.amount;
            }
            Accounts[account.Id] = account;
            AccountsByToken[account.InstallToken] = account.Id;
            return account;
        }

        public IEnumerable<CharacterState> AllCharacters()
        {
            foreach (Account account in Accounts.Values)
            {
                foreach (CharacterState character in account.Characters)
                {
                    yield return character;
                }
            }
        }

        public Account OwnerOf(CharacterState character)
        {
            foreach (Account account in Accounts.Values)
            {
                if (account.Characters.Contains(character))
                {
                    return account;
                }
            }
            return null;
        }

        /// <summary>The highest rank whose points barrier the points reach.</summary>
        public BalanceData.RankData RankFor(int points)
        {
            BalanceData.RankData result = Balance.ranks[0];
            foreach (BalanceData.RankData rank in Balance.ranks)
            {
                if (points >= rank.points)
                {
                    result = rank;
                }
            }
            return result;
        }
    }
}
