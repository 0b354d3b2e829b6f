/*
 * Checks that the project context and the launcher scene can resolve every contract they bind, and
 * that the meta ping resolver waits for each reply before sending the next ping. Each test resets
 * the engine loop before and after and gets its own temporary data folder. PlainContracts reads
 * the container's private binding table by reflection and keeps the contracts a plain Resolve can
 * reach; ResolveEach resolves each one with ResolveAll and names the contract on failure. The ping
 * test runs a local WebSocket server that answers and counts ping requests.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using Google.Protobuf;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Menu
{
    /// <summary>
    /// The project context as the host builds it (the ProjectContext prefab resource holding
    /// ProjectInstaller and MetaConnectionInstaller with their serialized configs) resolves every
    /// contract it binds.
    /// </summary>
    [Collection("Engine")]
    public sealed class ProjectContextTests : IDisposable
    {
        public ProjectContextTests()
        {
            EngineLoop.Reset();
            // A random temp folder per test instance keeps files one test writes away from the
            // next; the third path is the Resources folder beside the test binaries.
            Application.SetDataPaths(Path.Combine(Path.GetTempPath(), "menu-tests-" + Path.GetRandomFileName()), null,
                Path.Combine(AppContext.BaseDirectory, "Resources"));
        }

        public void Dispose()
        {
            EngineLoop.Reset();
        }

        /// <summary>Each contract of the container that a plain Resolve can reach (no id, no injection condition).</summary>
        internal static Type[] PlainContracts(DiContainer container)
        {
            // The private dictionary maps each contract type to an enumerable of its binding
            // infos.
            var bindings = (IDictionary) typeof(DiContainer).GetField("_bindings", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(container);
            return bindings.Keys.Cast<Type>().Where(contract =>
            {
                foreach (var info in (IEnumerable) bindings[contract])
                {
                    var type = info.GetType();
                    // One binding with no condition and no identifier is enough for the contract
                    // to count; the fields are read by name because their type is not referenced
                    // here.
                    if (type.GetField("Condition").GetValue(info) == null && type.GetField("Identifier").GetValue(info) == null)
                    {
                        return true;
                    }
                }
                return false;
            }).ToArray();
        }

        internal static void ResolveEach(DiContainer container, Type[] contracts)
        {
            foreach (var contract in contracts)
            {
                try
                {
                    // ResolveAll must return at least one instance, so a contract whose bindings
                    // produce nothing fails too.
                    Assert.NotEmpty(container.ResolveAll(contract));
                }
                catch (Exception e)
                {
                    // Failures from resolving or from the assertion are wrapped with the
                    // contract's name so the failing binding is identifiable.
                    throw new Exception("resolving " + contract + " failed: " + e.Message, e);
                }
            }
        }

        [Fact]
        public void TheProjectContextResolvesAllItBinds()
        {
            var container = ProjectContext.Instance.Container;
            var contracts = PlainContracts(container);

            // Guards the reflection: if the filter dropped everything, ResolveEach would pass with
            // nothing checked.
            Assert.Contains(typeof(Aftermath.Client.Services.IAccountService), contracts);
            Assert.Contains(typeof(Aftermath.Client.Services.Network.IMetaNetworkService), contracts);
            // A connection is made by its factory with the parameters of the funnel chosen at the time.
            ResolveEach(container, contracts.Where(c => c != typeof(Aftermath.Client.Services.Network.IMetaConnection)).ToArray());
            // Create is given explicit parameters; the test only requires it to return an
            // instance.
            Assert.NotNull(container.Resolve<IFactory<Aftermath.Client.Services.Network.MetaConnectionParameters, Aftermath.Client.Services.Network.IMetaConnection>>()
                .Create(new Aftermath.Client.Services.Network.MetaConnectionParameters { Endpoint = "ws://127.0.0.1:1/", PingInterval = 1000, Timeout = 1 }));
        }

        [Fact]
        public void TheMenuSceneResolvesAllItBinds()
        {
            var errors = new System.Collections.Generic.List<string>();
            // Errors and exceptions logged while the scene starts fail the test with their
            // messages.
            Application.LogCallback listener = (message, trace, type) =>
            {
                if (type == LogType.Exception || type == LogType.Error) errors.Add(message);
            };
            Application.logMessageReceived += listener;
            var scene = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/LauncherScene"));
            var context = scene.GetComponent<SceneContext>();
            // One engine frame lets the scene context run before its container is read.
            EngineLoop.RunFrames(1);
            // Unsubscribed before the assertion so the listener does not outlive this test if it
            // fails.
            Application.logMessageReceived -= listener;
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            var container = context.Container;
            Assert.NotNull(container);
            var contracts = PlainContracts(container);

            Assert.Contains(typeof(Aftermath.Client.Presentation.ViewModels.Windows.MainWindow), contracts);
            Assert.Contains(typeof(Aftermath.Client.Services.Match.IFindMatchService), contracts);
            ResolveEach(container, contracts);
        }

        /// <summary>A meta server that answers each ping and counts the pings it got.</summary>
        private sealed class CountedPings : WebSocketSharp.Server.WebSocketBehavior
        {
            /// <summary>
            /// Static so the test can read it after the server has handled the messages; updated
            /// with Interlocked because OnMessage runs on the server's threads.
            /// </summary>
            public static int Count;

            protected override void OnMessage(WebSocketSharp.MessageEventArgs e)
            {
                // Messages that are not ping requests get no reply and are not counted.
                if (ClientToServer.Parser.ParseFrom(e.RawData).Request?.PingRequest == null) return;
                System.Threading.Interlocked.Increment(ref Count);
                Send(new ServerToClient { Response = new ResponseEnvelope { Success = new ResponseEnvelope.Types.Success { PingResponse = new PingResponse() } } }.ToByteArray());
            }
        }

        [Fact]
        public void TheFunnelPingResolverSendsItsNextPingOnlyAfterEachReply()
        {
            // Binding to port 0 gets a free port from the OS, which is released and handed to the
            // WebSocket server.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            var server = new WebSocketSharp.Server.WebSocketServer(System.Net.IPAddress.Loopback, port);
            server.AddWebSocketService<CountedPings>("/api/v1");
            server.Start();
            // Reset after the server starts, since the static counter carries over from earlier
            // runs.
            CountedPings.Count = 0;
            using (var menu = new MenuServer())
            {
                try
                {
                    var resolver = menu.ProjectWithMetaConnection().Resolve<Aftermath.Client.Services.Network.MetaPingResolver.Factory>().Create();
                    resolver.ResolvePing("ws://127.0.0.1:" + port + "/api/v1");
                    Assert.True(MenuServer.Pump(() => resolver.IsComplete));
                    Assert.True(resolver.AveragePing < float.MaxValue);
                    // The first ping, then one after each of the first three replies: four replies are measured.
                    Assert.Equal(4, CountedPings.Count);
                }
                finally
                {
                    // Stopped in finally so a failed assertion does not leave the port held.
                    server.Stop();
                }
            }
        }
    }
}
