using System;
using System.IO;
using System.Linq;
using Aftermath.Client.Debug;
using MetaServer;
using Tests.Menu;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Host
{
    /// <summary>
    /// A debug build: the debug-only installers (the project's debug window and pages, the menu's cheats) join the
    /// containers when the engine says it is a debug build, as the host's set-up says it is not. The menu scene then
    /// resolves all it binds, and the cheats' window switch opens and closes the debug window.
    /// </summary>
    public sealed class DebugWindowTests : IDisposable
    {
        private readonly bool _debugBuild = UnityEngine.Debug.isDebugBuild;
        private readonly MetaServerHost _server = new MetaServerHost(0, 7777, BalanceData.LoadDefault());
        private readonly Aftermath.ClientConfigs.MetaConnectionConfig _connection;
        private readonly string _endpoint;

        public DebugWindowTests()
        {
            _server.Start();
            EngineLoop.Reset();
            Application.SetDataPaths(Path.Combine(Path.GetTempPath(), "host-debug-" + Path.GetRandomFileName()), null,
                Path.Combine(AppContext.BaseDirectory, "Resources"));
            _connection = Resources.Load<Aftermath.ClientConfigs.MetaConnectionConfig>("Configs/MetaConnectionConfig");
            _endpoint = _connection._endpoint;
            _connection._endpoint = _server.Endpoint;
            UnityEngine.Debug.isDebugBuild = true;
        }

        public void Dispose()
        {
            UnityEngine.Debug.isDebugBuild = _debugBuild;
            _connection._endpoint = _endpoint;
            _server.Dispose();
            EngineLoop.Reset();
        }

        [Fact]
        public void ADebugBuildsMenuResolvesAndItsCheatsOpenTheDebugWindow()
        {
            var scene = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/LauncherScene"));
            EngineLoop.RunFrames(1);
            var container = scene.GetComponent<SceneContext>().Container;
            var contracts = ProjectContextTests.PlainContracts(container);
            Assert.Contains(typeof(Cheats), contracts);
            Assert.Contains(typeof(DebugWindow), ProjectContextTests.PlainContracts(ProjectContext.Instance.Container));
            ProjectContextTests.ResolveEach(container, contracts);

            var window = container.Resolve<DebugWindow>();
            Assert.False(DebugWindowOpen());
            container.Resolve<ISetDebugWindowVisibilityAction>().Dispatch(new SetDebugWindowVisibilityParameters { Visible = true });
            EngineLoop.RunFrames(1);
            Assert.True(DebugWindowOpen());
            // Its pages come with the match scene's presenters; its close button goes back through the cheats' switch.
            window.Close();
            EngineLoop.RunFrames(1);
            Assert.False(DebugWindowOpen());
        }

        private static bool DebugWindowOpen()
        {
            return UnityEngine.Object.FindObjectsOfType<Aftermath.Client.Presentation.View>().Any(v => v.name.StartsWith("DebugWindow"));
        }
    }
}
