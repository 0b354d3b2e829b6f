using System.Collections.Generic;
using System.IO;
using System.Linq;
using Aftermath.Client.Di.Installers.Match;
using Aftermath.Client.GamePlay.LocalSimulation;
using Aftermath.Client.GamePlay.Packing;
using Aftermath.Client.Services;
using Aftermath.Common.Logging;
using Aftermath.Common.Match;
using Aftermath.Common.Packer;
using Aftermath.Common.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests.Match
{
    /// <summary>
    /// The match scene in local mode with the shipped local-simulation data: the config bytes unpack, the map
    /// of the scene's name loads, the player and the bots join, and the server loop runs in the client.
    /// </summary>
    [Collection("Engine")]
    public class LocalMatchTests
    {
        private sealed class FixedAccount : IAccountIdService
        {
            public string Get() => "local-player";
            public void Set(string accountId, bool persistent) { }
            public void SetPrefferedAccounts(IEnumerable<string> accountIds) { }
            public IEnumerable<string> GetPrefferedAccounts() => new[] { Get() };
        }

        /// <summary>What the project context and the match installers bind before LocalSimulationInstaller runs.</summary>
        public sealed class OuterInstaller : MonoInstaller<OuterInstaller>
        {
            public override void InstallBindings()
            {
                Container.Bind<Log>().FromInstance(NullLog.Instance);
                Container.Bind<int>().FromInstance(64).WhenInjectedInto<GameLogic>();
                Container.Bind<IAccountIdService>().To<FixedAccount>().AsSingle();
                Container.Bind<IDeflateStreamProvider>().To<DeflateStreamProvider>().AsSingle();
            }
        }

        [Fact]
        public void TheLocalMatchLoadsItsMapAndTheBotsMoveAndFight()
        {
            Application.SetDataPaths(Path.Combine(Path.GetTempPath(), "match-tests-" + Path.GetRandomFileName()), null,
                Path.Combine(System.AppContext.BaseDirectory, "Resources"));
            EngineLoop.Reset();
            SceneManager.Clear();
            SceneContext context = null;
            // A copy in local mode: the loaded asset is shared with other runs that may switch it.
            var config = Object.Instantiate(Resources.Load<LocalSimulationConfig>("LocalSimulationConfig"));
            config.Enabled = true;
            SceneManager.RegisterScene("Map01", () =>
            {
                var go = new GameObject("SceneContext");
                context = go.AddComponent<SceneContext>();
                go.AddComponent<OuterInstaller>();
                var local = go.AddComponent<LocalSimulationInstaller>();
                typeof(LocalSimulationInstaller).GetField("_config", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .SetValue(local, config);
            });
            try
            {
                SceneManager.LoadScene("Map01");
                EngineLoop.RunFrames(2);

                var logic = context.Container.Resolve<GameLogic>();
                var gs = logic.GameState;
                Assert.Equal("Map01", gs.RuleBook.MapConfig[1].MapName);
                Assert.Equal(2, gs.RuleBook.SpawnZone.Count);
                // TeamSize 3: the player and five bots.
                var clients = gs.RuleBook.Client.ToList();
                Assert.Equal(6, clients.Count);
                Assert.Equal(5, clients.Count(c => c.Value.IsBot));

                var bots = clients.Where(c => c.Value.IsBot).Select(c => c.Key).ToList();
                Assert.True(EngineLoop.RunUntil(() => bots.All(id => gs.WorldState[id]?.Transform != null), 300));
                // Each class's passive comes with its data: the Stalker's ghost, the Medic's heal aura, the Guardian's shield.
                var byClass = bots.ToLookup(id => gs.RuleBook.Client[id].ClassName, id => gs.WorldState[id]);
                Assert.Equal(3, byClass.Count);
                Assert.All(byClass["Stalker"], e => Assert.NotNull(e.Ghost));
                Assert.All(byClass["Medic"], e => Assert.NotNull(e.Healer));
                Assert.All(byClass["Guardian"], e => Assert.NotNull(e.Shield));
                var start = bots.ToDictionary(id => id, id => gs.WorldState[id].Transform.Position);
                var startTime = gs.Time;

                // The server loop runs on the wall clock: frames go on until a bot has walked off or 10 s pass.
                var clock = System.Diagnostics.Stopwatch.StartNew();
                System.Func<bool> moved = () => bots.Any(id => gs.WorldState[id] != null && (gs.WorldState[id].Transform.Position - start[id]).magnitude > 1f);
                while (!moved() && clock.ElapsedMilliseconds < 10000)
                {
                    EngineLoop.Frame();
                    System.Threading.Thread.Sleep(5);
                }
                
                Assert.True(gs.Time > startTime);
                Assert.True(moved());

                // Then they close in and shoot: someone is hurt within 10 s more.
                var everyone = clients.Select(c => c.Key).ToList();
                System.Func<bool> hurt = () => everyone.Any(id => gs.WorldState[id]?.Health != null && gs.WorldState[id].Health.Hp < gs.WorldState[id].Health.Max);
                clock.Restart();
                while (!hurt() && clock.ElapsedMilliseconds < 10000)
                {
                    EngineLoop.Frame();
                    System.Threading.Thread.Sleep(5);
                }
                Assert.True(hurt());
            }
            finally
            {
                SceneManager.Clear();
                EngineLoop.Reset();
            }
        }
    }
}
