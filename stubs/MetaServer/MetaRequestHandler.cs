// Stand-in meta server: answers each request of one connection from the state, changing it as the
// request asks. Anything but AuthAccount and Ping needs an authenticated account first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Google.Protobuf;

namespace MetaServer
{
    public sealed class MetaRequestHandler
    {
        private const int MaxNameLength = 16;
        private const string GooglePlay = "gp";
        private MetaState.Account _account;

        private sealed class RequestError : Exception
        {
            public RequestError(string message) : base(message) { }
        }

        public ResponseEnvelope Handle(MetaState state, RequestEnvelope request, out Notification[] notifications)
        {
            var pushed = new List<Notification>();
            var response = new ResponseEnvelope { RequestId = request.RequestId };
            if (request.RequestCase == RequestEnvelope.RequestOneofCase.AuthAccount && !Supported(state, request.AuthAccount.ClientVersion?.Value))
            {
                response.Error = new ResponseEnvelope.Types.Error { UnsupportedClientVersion = new UnsupportedClientVersion() };
                notifications = new Notification[0];
                return response;
            }
            try
            {
                response.Success = Answer(state, request, pushed);
            }
            catch (RequestError error)
            {
                pushed.Clear();
                response.Error = new ResponseEnvelope.Types.Error { ServerError = new ServerError { Message = error.Message } };
            }
            notifications = pushed.ToArray();
            return response;
        }

        private ResponseEnvelope.Types.Success Answer(MetaState state, RequestEnvelope request, List<Notification> pushed)
        {
            var success = new ResponseEnvelope.Types.Success();
            switch (request.RequestCase)
            {
                case RequestEnvelope.RequestOneofCase.AuthAccount:
                    success.AuthAccount = AuthAccount(state, request.AuthAccount);
                    return success;
                case RequestEnvelope.RequestOneofCase.PingRequest:
                    success.PingResponse = new PingResponse { Payload = request.PingRequest.Payload };
                    return success;
                case RequestEnvelope.RequestOneofCase.None:
                    throw new RequestError("empty request");
            }
            if (_account == null)
            {
                throw new RequestError("not authenticated");
            }
            MetaState.Account account = _account;
            switch (request.RequestCase)
            {
                case RequestEnvelope.RequestOneofCase.GetAccount:
                    success.GetAccount = GetAccount(state, account);
                    break;
                case RequestEnvelope.RequestOneofCase.SetAccountName:
                    success.SetAccountName = SetAccountName(account, request.SetAccountName.Name);
                    break;
                case RequestEnvelope.RequestOneofCase.GetCharacterSlots:
                    success.GetCharacterSlots = GetCharacterSlots(state, account);
                    break;
                case RequestEnvelope.RequestOneofCase.GetCreatableClasses:
                    success.GetCreatableClasses = new GetCreatableClassesResponse();
                    success.GetCreatableClasses.CreatableClasses.Add(CreatableClasses(state, account).Select(c => new CharacterClassId { Value = c }));
                    break;
                case RequestEnvelope.RequestOneofCase.CreateCharacter:
                    success.CreateCharacter = CreateCharacter(state, account, request.CreateCharacter.ClassId?.Value);
                    break;
                case RequestEnvelope.RequestOneofCase.SetActiveCharacter:
                    account.ActiveCharacterId = FindCharacter(account, request.SetActiveCharacter.CharacterId).Id;
                    success.SetActiveCharacter = new SetActiveCharacterResponse();
                    break;
                case RequestEnvelope.RequestOneofCase.GetEquippableItems:
                    success.GetEquippableItems = new GetEquippableItemsResponse
                    {
                        EquippableItems = EquippableItems(state, FindCharacter(account, request.GetEquippableItems.CharacterId))
                    };
                    break;
                case RequestEnvelope.RequestOneofCase.EquipItem:
                    success.EquipItem = EquipItem(state, account, request.EquipItem);
                    break;
                case RequestEnvelope.RequestOneofCase.ScrapItem:
                    success.ScrapItem = ScrapItem(state, account, request.ScrapItem);
                    break;
                case RequestEnvelope.RequestOneofCase.SetItemsNotNew:
                    MetaState.CharacterState owner = FindCharacter(account, request.SetItemsNotNew.CharacterId);
                    foreach (ItemId id in request.SetItemsNotNew.Items)
                    {
                        FindItem(owner, id.Value).IsNew = false;
                    }
                    success.SetItemsNotNew = new SetItemsNotNewResponse();
                    break;
                case RequestEnvelope.RequestOneofCase.BuyLootBox:
                    success.BuyLootBox = BuyLootBox(state, account, request.BuyLootBox.LootBoxId?.Value);
                    break;
                case RequestEnvelope.RequestOneofCase.OpenLootBox:
                    success.OpenLootBox = OpenLootBox(state, account, request.OpenLootBox);
                    break;
                case RequestEnvelope.RequestOneofCase.GetConfig:
                    success.GetConfig = GetConfig(state, request.GetConfig.CurrentHash?.Value);
                    break;
                case RequestEnvelope.RequestOneofCase.GetRankState:
                    success.GetRankState = GetRankState(state, FindCharacter(account, request.GetRankState.CharacterId));
                    break;
                case RequestEnvelope.RequestOneofCase.GetLocalRankGroup:
                    success.GetLocalRankGroup = GetLocalRankGroup(state, FindCharacter(account, request.GetLocalRankGroup.CharacterId));
                    break;
                case RequestEnvelope.RequestOneofCase.GetGlobalRankTop:
                    success.GetGlobalRankTop = new GetGlobalRankTopResponse();
                    success.GetGlobalRankTop.Members.Add(state.AllCharacters().OrderByDescending(c => c.RankPoints).Take(10).Select(c => Member(state, c)));
                    break;
                case RequestEnvelope.RequestOneofCase.RankChangesAcknowledge:
                    success.RankChangesAcknowledge = RankChangesAcknowledge(account, FindCharacter(account, request.RankChangesAcknowledge.CharacterId));
                    break;
                case RequestEnvelope.RequestOneofCase.LevelUpAcknowledge:
                    success.LevelUpAcknowledge = LevelUpAcknowledge(state, account, request.LevelUpAcknowledge);
                    break;
                case RequestEnvelope.RequestOneofCase.ApplyPurchase:
                    // Billing stand-in: no receipt is ever paid, so nothing is applied.
                    success.ApplyPurchase = new ApplyPurchaseResponse { Wallet = Wallet(account) };
                    break;
                case RequestEnvelope.RequestOneofCase.SetTutorialStorage:
                    account.TutorialData = request.SetTutorialStorage.Storage?.Data;
                    success.SetTutorialStorage = new SetTutorialStorageResponse();
                    break;
                case RequestEnvelope.RequestOneofCase.GetTutorialStorage:
                    success.GetTutorialStorage = new GetTutorialStorageResponse
                    {
                        Storage = account.TutorialData == null ? null : new TutorialStorage { Data = account.TutorialData }
                    };
                    break;
                case RequestEnvelope.RequestOneofCase.JoinMatchmaking:
                    success.JoinMatchmaking = JoinMatchmaking(state, account, request.JoinMatchmaking, pushed);
                    break;
                case RequestEnvelope.RequestOneofCase.LeaveMatchmaking:
                    account.InMatchmaking = false;
                    success.LeaveMatchmaking = new LeaveMatchmakingResponse();
                    break;
                case RequestEnvelope.RequestOneofCase.GetGameResult:
                    success.GetGameResult = GetGameResult(state, account, request.GetGameResult.GameId?.Value);
                    break;
                default:
                    throw new RequestError("unsupported request " + request.RequestCase);
            }
            return success;
        }

        /// <summary>A client older than the state's MinClientVersion (or with no readable version) is refused at sign-in.</summary>
        private static bool Supported(MetaState state, string clientVersion)
        {
            Version client;
            return state.MinClientVersion == null
                || (Version.TryParse(clientVersion, out client) && client >= Version.Parse(state.MinClientVersion));
        }

        private AuthAccountResponse AuthAccount(MetaState state, AuthAccountRequest request)
        {
            MetaState.Account account = null;
            string token = request.Factors?.InstallToken?.Value;
            string accountId;
            if (!string.IsNullOrEmpty(token) && state.AccountsByToken.TryGetValue(token, out accountId))
            {
                account = state.Accounts[accountId];
            }
            // The stand-in verifies no platform token: the Google id token stands for the platform user's id.
            string platformId = request.Factors?.GoogleIdToken?.Value;
            MetaState.Account linked = string.IsNullOrEmpty(platformId) ? null
                : state.Accounts.Values.FirstOrDefault(a => a.Externals.ContainsKey(GooglePlay) && a.Externals[GooglePlay] == platformId);
            AccountId preferred = request.AccountSelection != null ? request.AccountSelection.PreferredAccountId : request.PreferredAccountId;
            if (account != null && linked != null && account != linked)
            {
                // The device's account and the platform's differ: the client chooses (its preferred id among the ones
                // it was offered), else the answer offers both.
                var offered = request.AccountSelection == null ? new List<string>() : request.AccountSelection.PreferredOfAccountIds.Select(a => a.Value).ToList();
                if (preferred == null || !offered.Contains(account.Id) || !offered.Contains(linked.Id)
                    || (preferred.Value != account.Id && preferred.Value != linked.Id))
                {
                    return Ambiguous(account, linked);
                }
                account = state.Accounts[preferred.Value];
            }
            else if (account == null && linked != null)
            {
                account = linked;
            }
            else if (account == null && preferred != null && state.Accounts.ContainsKey(preferred.Value))
            {
                account = state.Accounts[preferred.Value];
            }
            if (account == null)
            {
                account = state.CreateAccount();
            }
            if (linked == null && !string.IsNullOrEmpty(platformId))
            {
                account.Externals[GooglePlay] = platformId;
            }
            account.LastActivity = DateTime.UtcNow;
            _account = account;
            return new AuthAccountResponse
            {
                Authenticated = new AuthAccountResponse.Types.Authenticated
                {
                    AccountId = new AccountId { Value = account.Id },
                    InstallToken = new InstallToken { Value = account.InstallToken },
                }
            };
        }

        private static AuthAccountResponse Ambiguous(params MetaState.Account[] accounts)
        {
            var ambiguous = new AuthAccountResponse.Types.Ambiguous();
            foreach (MetaState.Account account in accounts)
            {
                var description = new AuthAccountResponse.Types.Ambiguous.Types.AccountDescription
                {
                    Id = new AccountId { Value = account.Id },
                    AccountName = account.Name == null ? null : new AccountName { Value = account.Name },
                    LastActivity = Google.Protobuf.WellKnownTypes.Timestamp.FromDateTime(account.LastActivity),
                };
                description.Characters.Add(account.Characters.Select(c => new AuthAccountResponse.Types.Ambiguous.Types.AccountDescription.Types.Character
                {
                    ClassId = new CharacterClassId { Value = c.ClassId },
                    LevelProgress = LevelProgress(c),
                }));
                var auth = new AuthAccountResponse.Types.Ambiguous.Types.AccountAuth { Description = description };
                auth.External.Add(account.Externals.Select(e => new AuthAccountResponse.Types.Ambiguous.Types.External
                {
                    Type = new AuthAccountResponse.Types.Ambiguous.Types.External.Types.Type { Value = e.Key },
                    Id = new AuthAccountResponse.Types.Ambiguous.Types.External.Types.Id { Value = e.Value },
                }));
                ambiguous.Accounts.Add(auth);
            }
            return new AuthAccountResponse { Ambiguous = ambiguous };
        }

        private GetAccountResponse GetAccount(MetaState state, MetaState.Account account)
        {
            // The client reads its account when the menu starts, which after a match is when it comes back from it: the
            // stand-in game server reports no game end, so that is when the account's games count as played. The
            // character read here then holds the match's experience and level up, as the post-combat flow reads them.
            foreach (MetaState.GameRecord played in state.Games.Values.Where(g => g.AccountId == account.Id && g.Result == null).ToList())
            {
                GetGameResult(state, account, played.Id);
            }
            MetaState.CharacterState active = account.Characters.Find(c => c.Id == account.ActiveCharacterId);
            return new GetAccountResponse
            {
                AccountName = account.Name == null ? null : new AccountName { Value = account.Name },
                LastActiveCharacter = active == null ? null : Character(state, active),
                Wallet = Wallet(account),
                GrenadesState = new GrenadesState { PlayedGames = account.PlayedGames, PlayedGamesRequired = state.Balance.grenadeGames },
                LootBoxes = LootBoxes(account),
            };
        }

        private SetAccountNameResponse SetAccountName(MetaState.Account account, string name)
        {
            // The rule names are the ones the client's PlayerNameChoosingWindow reads.
            var violated = new List<string>();
            if (string.IsNullOrWhiteSpace(name))
            {
                violated.Add("MinLength");
            }
            else if (name.Length > MaxNameLength)
            {
                violated.Add("MaxLength");
            }
            if (name != null && !name.All(ch => char.IsLetterOrDigit(ch) || ch == '_' || ch == ' '))
            {
                violated.Add("OnlyAllowedCharacters");
            }
            if (violated.Count > 0)
            {
                var reject = new SetAccountNameResponse.Types.Reject { ValidationReason = new SetAccountNameResponse.Types.Reject.Types.ValidationReason() };
                reject.ValidationReason.ViolatedRules.Add(violated);
                return new SetAccountNameResponse { Reject = reject };
            }
            account.Name = name;
            return new SetAccountNameResponse { Accept = new SetAccountNameResponse.Types.Accept { Name = name } };
        }

        private GetCharacterSlotsResponse GetCharacterSlots(MetaState state, MetaState.Account account)
        {
            var response = new GetCharacterSlotsResponse();
            for (int i = 0; i < state.Balance.characterSlots; i++)
            {
                response.Slots.Add(i < account.Characters.Count
                    ? new CharacterSlot { Full = new CharacterSlot.Types.Full { Character = Character(state, account.Characters[i]) } }
                    : new CharacterSlot { Empty = new CharacterSlot.Types.Empty() });
            }
            return response;
        }

        private static IEnumerable<string> CreatableClasses(MetaState state, MetaState.Account account)
        {
            if (account.Characters.Count >= state.Balance.characterSlots)
            {
                return Enumerable.Empty<string>();
            }
            return state.Balance.classes.Select(c => c.id).Where(id => account.Characters.All(c => c.ClassId != id));
        }

        private CreateCharacterResponse CreateCharacter(MetaState state, MetaState.Account account, string classId)
        {
            if (classId == null || !CreatableClasses(state, account).Contains(classId))
            {
                throw new RequestError("class " + classId + " can't be created");
            }
            var character = new MetaState.CharacterState
            {
                Id = state.NewNumber(),
                ClassId = classId,
                DailyReset = DateTime.UtcNow.Date.AddDays(1),
            };
            List<string> starter;
            if (state.Balance.starterItems.TryGetValue(classId, out starter))
            {
                foreach (string prototype in starter)
                {
                    Item item = NewItem(state, state.Balance.FindItem(prototype));
                    character.Inventory.Add(item);
                    BalanceData.SlotData slot = state.Balance.SlotForType(item.Type.Value);
                    if (slot != null && !character.Equipped.ContainsKey(slot.id))
                    {
                        // What the character starts wearing is not new; a spare in the bag is, until looked at.
                        item.IsNew = false;
                        character.Equipped[slot.id] = item.Id.Value;
                    }
                }
            }
            account.Characters.Add(character);
            account.ActiveCharacterId = character.Id;
            return new CreateCharacterResponse { Character = Character(state, character) };
        }

        private EquipItemResponse EquipItem(MetaState state, MetaState.Account account, EquipItemRequest request)
        {
            MetaState.CharacterState character = FindCharacter(account, request.CharacterId);
            Item item = FindItem(character, request.ItemId?.Value);
            string slotId = request.SlotId?.Value;
            BalanceData.SlotData slot = state.Balance.slots.Find(s => s.id == slotId);
            if (slot == null)
            {
                throw new RequestError("unknown slot " + slotId);
            }
            if (!slot.itemTypes.Contains(item.Type.Value))
            {
                throw new RequestError("item " + item.Id.Value + " doesn't fit slot " + slotId);
            }
            character.Equipped[slotId] = item.Id.Value;
            return new EquipItemResponse { Equipment = Equipment(state, character), EquippableItems = EquippableItems(state, character) };
        }

        private ScrapItemResponse ScrapItem(MetaState state, MetaState.Account account, ScrapItemRequest request)
        {
            MetaState.CharacterState character = FindCharacter(account, request.CharacterId);
            Item item = FindItem(character, request.ItemId?.Value);
            if (character.Equipped.ContainsValue(item.Id.Value))
            {
                throw new RequestError("item " + item.Id.Value + " is equipped");
            }
            character.Inventory.Remove(item);
            int reward;
            state.Balance.scrapRewards.TryGetValue(item.Rarity.Value, out reward);
            Add(account.Wallet, state.Balance.scrapCurrency, reward);
            var response = new ScrapItemResponse
            {
                Reward = new ScrapItemResponse.Types.Reward(),
                EquippableItems = EquippableItems(state, character),
                Wallet = Wallet(account),
                InventoryDescription = Inventory(state, character),
            };
            response.Reward.Currencies.Add(Currency(state.Balance.scrapCurrency, reward));
            return response;
        }

        private BuyLootBoxResponse BuyLootBox(MetaState state, MetaState.Account account, string lootBoxId)
        {
            BalanceData.LootBoxData box = state.Balance.FindLootBox(lootBoxId);
            if (box == null || box.price == null)
            {
                throw new RequestError("loot box " + lootBoxId + " is not sold");
            }
            int balance;
            account.Wallet.TryGetValue(box.price.currency, out balance);
            if (balance < box.price.amount)
            {
                throw new RequestError("not enough " + box.price.currency);
            }
            account.Wallet[box.price.currency] = balance - box.price.amount;
            Add(account.LootBoxes, box.id, 1);
            return new BuyLootBoxResponse { Wallet = Wallet(account) };
        }

        private OpenLootBoxResponse OpenLootBox(MetaState state, MetaState.Account account, OpenLootBoxRequest request)
        {
            MetaState.CharacterState character = FindCharacter(account, request.CharacterId);
            string lootBoxId = request.LootBoxId?.Value;
            int count;
            BalanceData.LootBoxData box = state.Balance.FindLootBox(lootBoxId);
            if (box == null || !account.LootBoxes.TryGetValue(lootBoxId, out count) || count <= 0)
            {
                throw new RequestError("no loot box " + lootBoxId);
            }
            if (character.Inventory.Count + box.items > state.Balance.inventoryCapacity)
            {
                throw new RequestError("inventory is full");
            }
            account.LootBoxes[lootBoxId] = count - 1;
            var drop = new DropResult();
            for (int i = 0; i < box.items; i++)
            {
                Item item = NewItem(state, state.Balance.items[state.Random.Next(state.Balance.items.Count)]);
                character.Inventory.Add(item);
                drop.Items.Add(item.Clone());
            }
            return new OpenLootBoxResponse { Drop = drop, LootBoxes = LootBoxes(account), InventoryDescription = Inventory(state, character) };
        }

        private static GetConfigResponse GetConfig(MetaState state, string currentHash)
        {
            byte[] config = state.Balance.BuildClientConfig();
            string hash;
            using (SHA1 sha = SHA1.Create())
            {
                hash = BitConverter.ToString(sha.ComputeHash(config)).Replace("-", "").ToLowerInvariant();
            }
            if (hash == currentHash)
            {
                return new GetConfigResponse();
            }
            return new GetConfigResponse
            {
                Update = new GetConfigResponse.Types.ConfigUpdate { Hash = new ConfigHash { Value = hash }, Config = ByteString.CopyFrom(Ionic.Zlib.GZipStream.CompressBuffer(config)) }
            };
        }

        private static GetRankStateResponse GetRankState(MetaState state, MetaState.CharacterState character)
        {
            var response = new GetRankStateResponse
            {
                CurrentRank = new RankId { Value = state.RankFor(character.RankPoints).id },
                Points = new RankPoints { Value = character.RankPoints },
            };
            if (character.PendingRankChangeFrom != null)
            {
                response.LastRankChange = new GetRankStateResponse.Types.RankChange
                {
                    PreviousRank = new RankId { Value = character.PendingRankChangeFrom },
                    RewardLootBoxId = character.PendingRankReward == null ? null : new LootBoxId { Value = character.PendingRankReward },
                };
            }
            return response;
        }

        private static GetLocalRankGroupResponse GetLocalRankGroup(MetaState state, MetaState.CharacterState character)
        {
            string rank = state.RankFor(character.RankPoints).id;
            var response = new GetLocalRankGroupResponse { RankId = new RankId { Value = rank } };
            response.Members.Add(state.AllCharacters().Where(c => state.RankFor(c.RankPoints).id == rank)
                .OrderByDescending(c => c.RankPoints).Select(c => Member(state, c)));
            return response;
        }

        private static RankMember Member(MetaState state, MetaState.CharacterState character)
        {
            MetaState.Account owner = state.OwnerOf(character);
            return new RankMember
            {
                AccountId = new AccountId { Value = owner.Id },
                CharacterId = new CharacterId { Value = character.Id },
                Name = owner.Name,
                ClassId = new CharacterClassId { Value = character.ClassId },
                Points = new RankPoints { Value = character.RankPoints },
            };
        }

        private RankChangesAcknowledgeResponse RankChangesAcknowledge(MetaState.Account account, MetaState.CharacterState character)
        {
            if (character.PendingRankReward != null)
            {
                Add(account.LootBoxes, character.PendingRankReward, 1);
            }
            character.PendingRankChangeFrom = null;
            character.PendingRankReward = null;
            return new RankChangesAcknowledgeResponse { LootBoxes = LootBoxes(account) };
        }

        private LevelUpAcknowledgeResponse LevelUpAcknowledge(MetaState state, MetaState.Account account, LevelUpAcknowledgeRequest request)
        {
            MetaState.CharacterState character = FindCharacter(account, request.CharacterId);
            int seen = Math.Min(request.LevelSeen == null ? 0 : request.LevelSeen.Value, character.Level);
            foreach (BalanceData.LevelData level in state.Balance.levels)
            {
                if (level.level > character.AcknowledgedLevel && level.level <= seen && level.rewardLootBox != null)
                {
                    Add(account.LootBoxes, level.rewardLootBox, 1);
                }
            }
            character.AcknowledgedLevel = Math.Max(character.AcknowledgedLevel, seen);
            character.PendingLevelUp = character.Level > character.AcknowledgedLevel ? character.AcknowledgedLevel + 1 : (int?) null;
            return new LevelUpAcknowledgeResponse
            {
                NextLevelUp = character.PendingLevelUp.HasValue ? new CharacterLevelUp { GainedLevel = new CharacterLevel { Value = character.PendingLevelUp.Value } } : null,
                LootBoxes = LootBoxes(account),
            };
        }

        private JoinMatchmakingResponse JoinMatchmaking(MetaState state, MetaState.Account account, JoinMatchmakingRequest request, List<Notification> pushed)
        {
            MetaState.CharacterState character = FindCharacter(account, request.CharacterId);
            string map = request.MapPreference != null && request.MapPreference.Preferred.Count > 0
                ? request.MapPreference.Preferred[0].Value
                : state.Balance.maps[state.Random.Next(state.Balance.maps.Count)];
            account.InMatchmaking = true;
            // A stand-in has no other players to wait for: the match is made at once and the game
            // server on this machine fills the rest of the teams.
            var game = new MetaState.GameRecord { Id = state.NewId("game"), AccountId = account.Id, CharacterId = character.Id, MapId = map };
            state.Games[game.Id] = game;
            account.InMatchmaking = false;
            pushed.Add(new Notification
            {
                MatchedToGame = new MatchedToGame
                {
                    GameId = new GameId { Value = game.Id },
                    GameServer = new GameServer { Host = "127.0.0.1", Port = state.GameServerPort },
                    MapId = new MapId { Value = map },
                }
            });
            return new JoinMatchmakingResponse();
        }

        private GetGameResultResponse GetGameResult(MetaState state, MetaState.Account account, string gameId)
        {
            MetaState.GameRecord game;
            if (gameId == null || !state.Games.TryGetValue(gameId, out game) || game.AccountId != account.Id)
            {
                return new GetGameResultResponse { GameUnknown = new GetGameResultResponse.Types.GameUnknownResult() };
            }
            if (game.Result != null)
            {
                return game.Result;
            }
            MetaState.CharacterState character = FindCharacter(account, new CharacterId { Value = game.CharacterId });
            BalanceData.RewardData reward = state.Balance.gameReward;
            account.PlayedGames++;
            Add(account.Wallet, reward.currency, reward.amount);

            var experience = new GetGameResultResponse.Types.GamePlayedResult.Types.ExperienceReward { Reward = new CharacterExperience { Value = reward.experience } };
            character.Experience += reward.experience;
            foreach (BalanceData.LevelData level in state.Balance.levels)
            {
                if (level.level > character.Level && character.Experience >= level.experience)
                {
                    character.Level = level.level;
                    experience.GainedLevels.Add(new CharacterLevel { Value = level.level });
                    character.PendingLevelUp = character.AcknowledgedLevel + 1;
                }
            }

            string rankBefore = state.RankFor(character.RankPoints).id;
            character.RankPoints += reward.rankPoints;
            BalanceData.RankData rankAfter = state.RankFor(character.RankPoints);
            if (rankAfter.id != rankBefore)
            {
                character.PendingRankChangeFrom = rankBefore;
                character.PendingRankReward = rankAfter.rewardLootBox;
            }

            var gameReward = new GetGameResultResponse.Types.GamePlayedResult.Types.GameReward { ExperienceReward = experience };
            gameReward.Currency.Add(Currency(reward.currency, reward.amount));
            character.DailyGamesPlayed++;
            foreach (BalanceData.DailyData daily in state.Balance.dailyGames)
            {
                if (daily.games == character.DailyGamesPlayed)
                {
                    Add(account.LootBoxes, daily.lootBox, 1);
                    gameReward.DailyLootBox = new LootBoxId { Value = daily.lootBox };
                }
            }

            game.Result = new GetGameResultResponse
            {
                GamePlayed = new GetGameResultResponse.Types.GamePlayedResult
                {
                    // The stand-in game server reports no score, so every finished game counts as a draw.
                    Result = GetGameResultResponse.Types.GamePlayedResult.Types.PersonalResult.Draw,
                    GameReward = gameReward,
                    RankReward = new GetGameResultResponse.Types.GamePlayedResult.Types.RankReward
                    {
                        RankPointsDelta = new GetGameResultResponse.Types.GamePlayedResult.Types.RankPointsDelta { Delta = reward.rankPoints }
                    },
                    Snapshot = new GetGameResultResponse.Types.GamePlayedResult.Types.Snapshot
                    {
                        Wallet = Wallet(account),
                        DailyGames = DailyGames(state, character),
                        LevelProgress = LevelProgress(character),
                        LevelUp = character.PendingLevelUp.HasValue ? new CharacterLevelUp { GainedLevel = new CharacterLevel { Value = character.PendingLevelUp.Value } } : null,
                    },
                }
            };
            return game.Result;
        }

        private static MetaState.CharacterState FindCharacter(MetaState.Account account, CharacterId id)
        {
            MetaState.CharacterState character = id == null ? null : account.Characters.Find(c => c.Id == id.Value);
            if (character == null)
            {
                throw new RequestError("unknown character " + (id == null ? "" : id.Value));
            }
            return character;
        }

        private static Item FindItem(MetaState.CharacterState character, string itemId)
        {
            Item item = character.Inventory.Find(i => i.Id.Value == itemId);
            if (item == null)
            {
                throw new RequestError("unknown item " + itemId);
            }
            return item;
        }

        private static Item NewItem(MetaState state, BalanceData.ItemData prototype)
        {
            var item = new Item
            {
                Id = new ItemId { Value = state.NewId("item") },
                Type = new Item.Types.Type { Value = prototype.type },
                Rarity = new Item.Types.Rarity { Value = prototype.rarity },
                Level = new Item.Types.Level { Value = prototype.level },
                Power = new Item.Types.Power { Value = prototype.power },
                Stats = new Item.Types.Stats(),
                Visuals = new Item.Types.Visuals
                {
                    Name = new Item.Types.Visuals.Types.Name(),
                    Icon = new Item.Types.Visuals.Types.Icon { Id = prototype.icon },
                    View = new Item.Types.Visuals.Types.View(),
                },
                IsNew = true,
            };
            foreach (BalanceData.StatData stat in prototype.stats)
            {
                item.Stats.Stats_.Add(new Stat { Id = new Stat.Types.Id { Value = stat.id }, Op = BalanceData.ParseOp<Stat.Types.Op>(stat.op), Value = stat.value });
            }
            item.Visuals.Name.Parts.Add(new Item.Types.Visuals.Types.Name.Types.Part { TextId = prototype.name });
            foreach (BalanceData.ViewData part in prototype.view)
            {
                item.Visuals.View.Components.Add(new Item.Types.Visuals.Types.View.Types.Component
                {
                    Id = new Item.Types.Visuals.Types.View.Types.Component.Types.Id { Value = part.id },
                    Model = new Item.Types.Visuals.Types.View.Types.Component.Types.Model { Id = part.model },
                });
            }
            return item;
        }

        private static Character Character(MetaState state, MetaState.CharacterState character)
        {
            return new Character
            {
                Id = new CharacterId { Value = character.Id },
                ClassId = new CharacterClassId { Value = character.ClassId },
                Equipment = Equipment(state, character),
                LevelProgress = LevelProgress(character),
                LevelUp = character.PendingLevelUp.HasValue ? new CharacterLevelUp { GainedLevel = new CharacterLevel { Value = character.PendingLevelUp.Value } } : null,
                InventoryDescription = Inventory(state, character),
                DailyGames = DailyGames(state, character),
            };
        }

        private static CharacterLevelProgress LevelProgress(MetaState.CharacterState character)
        {
            return new CharacterLevelProgress
            {
                Level = new CharacterLevel { Value = character.Level },
                Experience = new CharacterExperience { Value = character.Experience },
            };
        }

        private static Equipment Equipment(MetaState state, MetaState.CharacterState character)
        {
            var equipment = new Equipment();
            foreach (BalanceData.SlotData slot in state.Balance.slots)
            {
                string itemId;
                character.Equipped.TryGetValue(slot.id, out itemId);
                Item item = itemId == null ? null : character.Inventory.Find(i => i.Id.Value == itemId);
                equipment.Slots.Add(new Equipment.Types.Slot { Id = new SlotId { Value = slot.id }, Equipped = item == null ? null : item.Clone() });
            }
            return equipment;
        }

        private static EquippableItems EquippableItems(MetaState state, MetaState.CharacterState character)
        {
            var result = new EquippableItems();
            result.Items.Add(character.Inventory.Select(i => i.Clone()));
            foreach (BalanceData.SlotData slot in state.Balance.slots)
            {
                var entry = new EquippableItems.Types.Slot { Id = new SlotId { Value = slot.id } };
                // The item in the slot is not offered for it again (the client lists it beside these).
                string equipped;
                character.Equipped.TryGetValue(slot.id, out equipped);
                entry.Equippable.Add(character.Inventory.Where(i => slot.itemTypes.Contains(i.Type.Value) && i.Id.Value != equipped).Select(i => new ItemId { Value = i.Id.Value }));
                result.Slots.Add(entry);
            }
            return result;
        }

        private static InventoryDescription Inventory(MetaState state, MetaState.CharacterState character)
        {
            return new InventoryDescription
            {
                Capacity = new InventorySize { Value = state.Balance.inventoryCapacity },
                CurrentSize = new InventorySize { Value = character.Inventory.Count },
                HasNewItems = character.Inventory.Any(i => i.IsNew),
            };
        }

        private static DailyGames DailyGames(MetaState state, MetaState.CharacterState character)
        {
            if (DateTime.UtcNow >= character.DailyReset)
            {
                character.DailyGamesPlayed = 0;
                character.DailyReset = DateTime.UtcNow.Date.AddDays(1);
            }
            var daily = new DailyGames
            {
                TimeToReset = Google.Protobuf.WellKnownTypes.Duration.FromTimeSpan(character.DailyReset - DateTime.UtcNow),
                Current = new PlayedGames { Value = character.DailyGamesPlayed },
            };
            foreach (BalanceData.DailyData entry in state.Balance.dailyGames)
            {
                daily.LootBoxes.Add(new DailyGames.Types.LootBox { Id = new LootBoxId { Value = entry.lootBox }, Required = new PlayedGames { Value = entry.games } });
            }
            return daily;
        }

        private static Wallet Wallet(MetaState.Account account)
        {
            var wallet = new Wallet();
            foreach (KeyValuePair<string, int> amount in account.Wallet)
            {
                wallet.Amounts.Add(Currency(amount.Key, amount.Value));
            }
            return wallet;
        }

        private static CurrencyAmount Currency(string currency, int amount)
        {
            return new CurrencyAmount { Currency = new CurrencyId { Value = currency }, Amount = amount };
        }

        private static LootBoxes LootBoxes(MetaState.Account account)
        {
            var boxes = new LootBoxes();
            foreach (KeyValuePair<string, int> box in account.LootBoxes)
            {
                if (box.Value > 0)
                {
                    boxes.Available.Add(new LootBoxes.Types.LootBox { Id = new LootBoxId { Value = box.Key }, Amount = box.Value });
                }
            }
            return boxes;
        }

        private static void Add(Dictionary<string, int> counts, string key, int amount)
        {
            int current;
            counts.TryGetValue(key, out current);
            counts[key] = current + amount;
        }
    }
}
