using System;
using System.IO;
using System.Linq;
using Aftermath.Client.GamePlay.StateMachine;
using Aftermath.Common.Utils.StateMachine;
using GameServerStandIn;
using MetaServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests.Host
{
    /// <summary>
    /// An online match through the host program: the stand-in meta server's matchmaking hands out the stand-in game
    /// server (both run in-process, on free ports), the client loads the match scene and joins the game there.
    /// </summary>
    public sealed class OnlineMatchHostTests : IDisposable
    {
        private readonly GameServerHost _game = new GameServerHost(0, new GameServerOptions());
        private readonly MetaServerHost _meta;
        private readonly string _data = Path.Combine(Path.GetTempPath(), "host-online-" + Guid.NewGuid().ToString("N"));

        public OnlineMatchHostTests()
        {
            _game.Start();
            _meta = new MetaServerHost(0, _game.Port, BalanceData.LoadDefault());
            _meta.Start();
            Directory.CreateDirectory(_data);
        }

        public void Dispose()
        {
            _meta.Dispose();
            SceneManager.Clear();
            EngineLoop.Reset();
            _game.Dispose();
            if (Directory.Exists(_data)) Directory.Delete(_data, true);
        }

        [Fact]
        public void FindMatchJoinsTheGameOnTheGameServerAndPlays()
        {
            MatchRoom room = null;
            _game.MatchStarted += r => room = r;
            var input = Path.Combine(_data, "online.txt");
            File.WriteAllLines(input, new[]
            {
                "1 CharacterSelectionWindow.Confirm",
                "1 PlayerNameChoosingWindow.PlayerName=Tester",
                "1 PlayerNameChoosingWindow.OnTextChanged",
                "1 PlayerNameChoosingWindow.ConfirmPlayerName",
                "1 MainWindow.FindMatch"
            });
            var output = new StringWriter();
            var screen = global::Host.Program.Run(new global::Host.Program.Options
            {
                Meta = _meta.Endpoint,
                Local = false,
                Frames = 2400,
                Until = "HudScreen",
                InputFile = input,
                DataFolder = _data
            }, output);

            // The match scene connected to the game server the meta server named (the HUD opens as the match starts),
            // which set the game up for this player under the meta server's game id.
            Assert.Contains("online matches", output.ToString());
            Assert.Contains("HudScreen", screen.Open);
            Assert.Equal("Map01", SceneManager.GetActiveScene().name);
            Assert.NotNull(room);
            var project = ProjectContext.Instance.Container;
            Assert.Equal(project.Resolve<Aftermath.Client.Services.IAccountIdService>().Get(), room.AccountId);
            Assert.Equal(project.Resolve<Aftermath.Client.GamePlay.Models.MatchInfo>().ApplicationName, room.GameId);
            Assert.Contains(room.GameId, _meta.State.Games.Keys);

            // Then the game loop starts on the server's states.
            var machine = UnityEngine.Object.FindObjectsOfType<SceneContext>().Select(c => c.Container)
                .First(c => c.HasBinding<IFiniteStateMachine>()).Resolve<IFiniteStateMachine>();
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!(machine.CurrentState is InGameplayState) && clock.Elapsed.TotalSeconds < 10)
            {
                EngineLoop.Frame();
                System.Threading.Thread.Sleep(5);
            }
            Assert.IsType<InGameplayState>(machine.CurrentState);
        }
    }
}
