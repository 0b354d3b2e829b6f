using System;
using System.IO;
using MetaServer;
using UnityEngine.SceneManagement;
using Xunit;
using Zenject;

namespace Tests.Host
{
    /// <summary>
    /// The start through the host program's own set-up, against the stand-in meta server run in-process.
    /// </summary>
    public sealed class HostStartTests : IDisposable
    {
        private readonly MetaServerHost _server = new MetaServerHost(0, 7777, BalanceData.LoadDefault());
        private readonly string _data = Path.Combine(Path.GetTempPath(), "host-start-" + Guid.NewGuid().ToString("N"));

        public HostStartTests()
        {
            _server.Start();
        }

        public void Dispose()
        {
            _server.Dispose();
            UnityEngine.EngineLoop.Reset();
            if (Directory.Exists(_data)) Directory.Delete(_data, true);
        }

        [Fact]
        public void StartsFromTheFirstSceneTowardsTheMainWindow()
        {
            var output = new StringWriter();
            var screen = global::Host.Program.Run(new global::Host.Program.Options
            {
                Meta = _server.Endpoint,
                Frames = 300,
                Until = "MainWindow",
                DataFolder = _data
            }, output);

            Assert.Contains("meta " + _server.Endpoint, output.ToString());
            Assert.True(ProjectContext.HasInstance, "no project context from the ProjectContext prefab");
            Assert.Equal("LauncherScene", SceneManager.GetActiveScene().name);
            Assert.Equal(300, screen.Frames);
        }
    }
}
