/*
 * Drives the meta server end to end through the client's network service. The constructor starts a
 * server, opens a WebSocket connection to it, pumps engine frames until it connects and then
 * starts the service. Each test then chains requests through Send, which waits for the matching
 * callback before returning the reply. Sign-in, character creation, loot boxes, equipping, naming,
 * matchmaking pushes, level-up rewards and config delivery are each checked on those replies.
 * Dispose takes down the service, the connection and the server in that order.
 */
using System;
using System.Linq;
using Aftermath.Client.Services.Network;
using MetaServer;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Meta
{
    /// <summary>
    /// Runs the stand-in meta server in-process and talks to it through the game's own
    /// MetaNetworkService over a WebsocketConnection, pumping the engine loop for the main thread.
    /// </summary>
    public sealed class MetaServerTests : IDisposable
    {
        private readonly MetaServerHost _server;
        private readonly WebsocketConnection _connection;
        /// <summary>
        /// There is one service per test instance, and the constructor gives it the connection
        /// before anything is sent.
        /// </summary>
        private readonly MetaNetworkService _service = new MetaNetworkService();

        public MetaServerTests()
        {
            _server = new MetaServerHost(0, 7777, BalanceData.LoadDefault());
            _server.Start();
            // The parameters are built by hand with the values MenuServer sets on its config: a
            // ping interval of 1000 and a 10-second timeout.
            _connection = new WebsocketConnection(new MetaConnectionParameters { Endpoint = _server.Endpoint, PingInterval = 1000, Timeout = 10 });
            _service.SetMetaConnection(_connection);
            bool connected = false;
            // Subscribed before ConnectAsync so the connect event is not missed while frames are
            // pumped.
            _connection.OnConnect += () => connected = true;
            _connection.ConnectAsync();
            Assert.True(Pump(() => connected), "no connection to the meta server");
            _service.StartMetaService();
        }

        /// <summary>
        /// Same loop as MenuServer.Pump: one frame and a 1 ms sleep per pass, returning false after
        /// 10 seconds.
        /// </summary>
        private static bool Pump(Func<bool> done)
        {
            var until = DateTime.UtcNow.AddSeconds(10);
            while (!done())
            {
                if (DateTime.UtcNow > until)
                {
                    return false;
                }
                EngineLoop.RunFrames(1);
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        private ResponseEnvelope Send(RequestEnvelope request)
        {
            ServerToClient answer = null;
            // The callback fires on a later engine frame, so Send pumps until answer is set. The
            // failure message names the request kind. The envelope is returned whether it holds
            // Success or Error.
            _service.Request(new ClientToServer { Request = request }, response => answer = response);
            Assert.True(Pump(() => answer != null), "no answer to " + request.RequestCase);
            return answer.Response;
        }

        [Fact]
        public void NewInstallCreatesCharacterEquipsAndEmptyNameIsRejected()
        {
            ResponseEnvelope auth = Send(new RequestEnvelope
            {
                AuthAccount = new AuthAccountRequest { Factors = new AuthAccountRequest.Types.Factors { InstallToken = new InstallToken { Value = "" } } }
            });
            // A new install comes back with a non-empty install token.
            Assert.False(string.IsNullOrEmpty(auth.Success.AuthAccount.Authenticated.InstallToken.Value));

            ResponseEnvelope created = Send(new RequestEnvelope
            {
                CreateCharacter = new CreateCharacterRequest { ClassId = new CharacterClassId { Value = "Stalker" } }
            });
            Character character = created.Success.CreateCharacter.Character;
            Assert.Equal("Stalker", character.ClassId.Value);
            // Protobuf messages print as JSON, so the class id shows up quoted in the text.
            Assert.Contains("\"Stalker\"", character.ToString());

            // A Common box is bought before one is opened.
            ResponseEnvelope bought = Send(new RequestEnvelope { BuyLootBox = new BuyLootBoxRequest { LootBoxId = new LootBoxId { Value = "Common" } } });
            Assert.NotNull(bought.Success);
            ResponseEnvelope opened = Send(new RequestEnvelope
            {
                OpenLootBox = new OpenLootBoxRequest { CharacterId = character.Id, LootBoxId = new LootBoxId { Value = "Common" } }
            });
            Item dropped = opened.Success.OpenLootBox.Drop.Items[0];
            // Maps the dropped item's type to its slot: Vest goes to vest, Helmet to helmet, and
            // any other type to primary_weapon.
            string slot = dropped.Type.Value == "Vest" ? "vest" : dropped.Type.Value == "Helmet" ? "helmet" : "primary_weapon";

            ResponseEnvelope equipped = Send(new RequestEnvelope
            {
                EquipItem = new EquipItemRequest { CharacterId = character.Id, SlotId = new SlotId { Value = slot }, ItemId = dropped.Id }
            });
            // Single throws unless exactly one slot carries that id, so a missing or doubled slot
            // fails here.
            Assert.Equal(dropped.Id.Value, equipped.Success.EquipItem.Equipment.Slots.Single(s => s.Id.Value == slot).Equipped.Id.Value);

            ResponseEnvelope named = Send(new RequestEnvelope { SetAccountName = new SetAccountNameRequest { Name = "" } });
            // The name rejection arrives inside Success as a reject listing the violated rules,
            // not as an error envelope.
            Assert.Contains("MinLength", named.Success.SetAccountName.Reject.ValidationReason.ViolatedRules);
        }

        /// <summary>
        /// Signs in with no factors set at all and creates a Medic, returning the character for
        /// tests that need a signed-in account with one character.
        /// </summary>
        private Character NewCharacter()
        {
            Send(new RequestEnvelope { AuthAccount = new AuthAccountRequest { Factors = new AuthAccountRequest.Types.Factors() } });
            return Send(new RequestEnvelope
            {
                CreateCharacter = new CreateCharacterRequest { ClassId = new CharacterClassId { Value = "Medic" } }
            }).Success.CreateCharacter.Character;
        }

        [Fact]
        public void RequestBeforeAuthenticationIsAnError()
        {
            // Nothing has signed in on this connection yet, so the server answers with an error.
            ResponseEnvelope answer = Send(new RequestEnvelope { GetAccount = new GetAccountRequest() });
            Assert.NotNull(answer.Error.ServerError);
        }

        [Fact]
        public void MatchmakingPushesTheGameAndItsResultIsGivenOnce()
        {
            Character character = NewCharacter();
            ServerToClient pushed = null;
            // Notifications are server pushes outside the request-reply flow. The handler is
            // attached before joining so the MatchedToGame push is caught.
            _service.Notification += message => pushed = message;
            var join = new JoinMatchmakingRequest
            {
                CharacterId = character.Id,
                TeamSize = 1,
                MapPreference = new JoinMatchmakingRequest.Types.MapPreference()
            };
            // Asks for Map02, which the matched game must then report.
            join.MapPreference.Preferred.Add(new MapId { Value = "Map02" });
            Assert.NotNull(Send(new RequestEnvelope { JoinMatchmaking = join }).Success.JoinMatchmaking);
            Assert.True(Pump(() => pushed != null), "no MatchedToGame");
            MatchedToGame matched = pushed.Notification.MatchedToGame;
            // The port matches the second argument the host was constructed with.
            Assert.Equal("127.0.0.1", matched.GameServer.Host);
            Assert.Equal(7777, matched.GameServer.Port);
            Assert.Equal("Map02", matched.MapId.Value);
            // JSON printing uses the camelCase field name.
            Assert.Contains("matchedToGame", pushed.ToString());

            var resultRequest = new RequestEnvelope { GetGameResult = new GetGameResultRequest { GameId = matched.GameId } };
            var first = Send(resultRequest).Success.GetGameResult.GamePlayed;
            // Clone sends an equal but separate request. Getting an equal result back, with the
            // account showing one played game, shows that the second fetch does not count the game
            // again.
            var again = Send(resultRequest.Clone()).Success.GetGameResult.GamePlayed;
            Assert.Equal(100, first.Snapshot.LevelProgress.Experience.Value);
            Assert.Equal(first, again);
            var account = Send(new RequestEnvelope { GetAccount = new GetAccountRequest() }).Success.GetAccount;
            Assert.Equal(1, account.GrenadesState.PlayedGames);
            Assert.Equal(525, account.Wallet.Amounts.Single(a => a.Currency.Value == "Soft").Amount);
        }

        [Fact]
        public void LevelUpRewardComesOnceOnAcknowledgement()
        {
            Character character = NewCharacter();
            ServerToClient pushed = null;
            _service.Notification += message => pushed = message;
            GetGameResultResponse.Types.GamePlayedResult result = null;
            // Plays three games in a row. Pushed is cleared each round so Pump waits for that
            // game's own push, and result keeps the last game's answer.
            for (int game = 0; game < 3; game++)
            {
                pushed = null;
                Send(new RequestEnvelope { JoinMatchmaking = new JoinMatchmakingRequest { CharacterId = character.Id, TeamSize = 1 } });
                Assert.True(Pump(() => pushed != null), "no MatchedToGame");
                result = Send(new RequestEnvelope { GetGameResult = new GetGameResultRequest { GameId = pushed.Notification.MatchedToGame.GameId } })
                    .Success.GetGameResult.GamePlayed;
            }
            // After the third game the reward reports level 3 gained, while the snapshot's pending
            // level-up is still level 2, the first one not yet acknowledged.
            Assert.Equal(3, result.GameReward.ExperienceReward.GainedLevels.Single().Value);
            Assert.Equal(2, result.Snapshot.LevelUp.GainedLevel.Value);

            var acknowledge = new RequestEnvelope
            {
                LevelUpAcknowledge = new LevelUpAcknowledgeRequest { CharacterId = character.Id, LevelSeen = new CharacterLevel { Value = 2 } }
            };
            // Acknowledging level 2 moves the pending level-up on to 3. The second, cloned
            // acknowledgement returns the same loot boxes, so the level 2 box is not granted
            // twice.
            var first = Send(acknowledge).Success.LevelUpAcknowledge;
            var again = Send(acknowledge.Clone()).Success.LevelUpAcknowledge;
            Assert.Equal(3, first.NextLevelUp.GainedLevel.Value);
            // One box from the start, one for the third daily game, one at level 2.
            Assert.Equal(3, first.LootBoxes.Available.Single(b => b.Id.Value == "Common").Amount);
            Assert.Equal(first.LootBoxes, again.LootBoxes);
        }

        [Fact]
        public void ConfigComesAsClientMetaConfigAndNotAgainForTheSameHash()
        {
            // Signs in first, because requests sent before sign-in come back as errors.
            NewCharacter();
            var update = Send(new RequestEnvelope { GetConfig = new GetConfigRequest() }).Success.GetConfig.Update;
            // The config arrives as gzip-compressed bytes, so Ionic.Zlib unpacks it before it is
            // parsed as ClientMetaConfig.
            var config = com.solvovel.aftermath.gameconfig.model.client.transport.ClientMetaConfig.Parser.ParseFrom(Ionic.Zlib.GZipStream.UncompressBuffer(update.Config.ToByteArray()));
            Assert.Equal(new[] { "Stalker", "Medic", "Guardian" }, config.Characters.Select(c => c.Id.Value));
            // Index 1 is the second level definition.
            Assert.Equal(100, config.CharacterLevelConfig.LevelDefinitions[1].RequiredExperience.Value);
            Assert.Contains("\"Common\"", config.ToString());
            // Sending back the hash from the first answer yields no Update, because the client
            // already has that config.
            var repeat = Send(new RequestEnvelope { GetConfig = new GetConfigRequest { CurrentHash = update.Hash } }).Success.GetConfig;
            Assert.Null(repeat.Update);
        }

        public void Dispose()
        {
            // Shuts down in reverse of construction: the service, then the connection, then the
            // server.
            _service.Dispose();
            ((IDisposable) _connection).Dispose();
            _server.Dispose();
        }
    }
}
