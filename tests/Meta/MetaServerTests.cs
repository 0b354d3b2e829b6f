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
        private readonly MetaNetworkService _service = new MetaNetworkService();

        public MetaServerTests()
        {
            _server = new MetaServerHost(0, 7777, BalanceData.LoadDefault());
            _server.Start();
            _connection = new WebsocketConnection(new MetaConnectionParameters { Endpoint = _server.Endpoint, PingInterval = 1000, Timeout = 10 });
            _service.SetMetaConnection(_connection);
            bool connected = false;
            _connection.OnConnect += () => connected = true;
            _connection.ConnectAsync();
            Assert.True(Pump(() => connected), "no connection to the meta server");
            _service.StartMetaService();
        }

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
            _service.Request(new ClientToServer { Request = request }, response => answer = response);
            Assert.True(Pump(() => answer != null), "no answer to " + request.RequestCase);
            return answer.Response;
        }

        [Fact]
        public void NewInstallCreatesCharacterEquipsAndEmptyNameIsAnError()
        {
            ResponseEnvelope auth = Send(new RequestEnvelope
            {
                AuthAccount = new AuthAccountRequest { Factors = new AuthAccountRequest.Types.Factors { InstallToken = new InstallToken { Value = "" } } }
            });
            Assert.False(string.IsNullOrEmpty(auth.Success.AuthAccount.Authenticated.InstallToken.Value));

            ResponseEnvelope created = Send(new RequestEnvelope
            {
                CreateCharacter = new CreateCharacterRequest { ClassId = new CharacterClassId { Value = "Assault" } }
            });
            Character character = created.Success.CreateCharacter.Character;
            Assert.Equal("Assault", character.ClassId.Value);

            ResponseEnvelope bought = Send(new RequestEnvelope { BuyLootBox = new BuyLootBoxRequest { LootBoxId = new LootBoxId { Value = "Common" } } });
            Assert.NotNull(bought.Success);
            ResponseEnvelope opened = Send(new RequestEnvelope
            {
                OpenLootBox = new OpenLootBoxRequest { CharacterId = character.Id, LootBoxId = new LootBoxId { Value = "Common" } }
            });
            Item dropped = opened.Success.OpenLootBox.Drop.Items[0];
            string slot = dropped.Type.Value == "Vest" ? "Armor" : dropped.Type.Value == "Helmet" ? "Helmet" : "Weapon";

            ResponseEnvelope equipped = Send(new RequestEnvelope
            {
                EquipItem = new EquipItemRequest { CharacterId = character.Id, SlotId = new SlotId { Value = slot }, ItemId = dropped.Id }
            });
            Assert.Equal(dropped.Id.Value, equipped.Success.EquipItem.Equipment.Slots.Single(s => s.Id.Value == slot).Equipped.Id.Value);

            ResponseEnvelope named = Send(new RequestEnvelope { SetAccountName = new SetAccountNameRequest { Name = "" } });
            Assert.Null(named.Success);
            Assert.NotNull(named.Error.ServerError);
        }

        public void Dispose()
        {
            _service.Dispose();
            ((IDisposable) _connection).Dispose();
            _server.Dispose();
        }
    }
}
