using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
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
            // Reads the container's private map from contract to binding infos. This rests on the
            // field names _bindings, Condition and Identifier.
            var bindings = (IDictionary) typeof(DiContainer).GetField("_bindings", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(container);
            return bindings.Keys.Cast<Type>().Where(contract =>
            {
                foreach (var info in (IEnumerable) bindings[contract])
                {
                    var type = info.GetType();
                    // A contract counts if at least one of its bindings has neither a condition
                    // nor an id.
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
                    // Each contract must yield at least one instance, not just resolve without
                    // throwing.
                    Assert.NotEmpty(container.ResolveAll(contract));
                }
                catch (Exception e)
                {
                    // Rewrapped so the failure names the contract that broke.
                    throw new Exception("resolving " + contract + " failed: " + e.Message, e);
                }
            }
        }

        [Fact]
        public void TheProjectContextResolvesAllItBinds()
        {
            var container = ProjectContext.Instance.Container;
            var contracts = PlainContracts(container);

            Assert.Contains(typeof(Aftermath.Client.Services.IAccountService), contracts);
            Assert.Contains(typeof(Aftermath.Client.Services.Network.IMetaNetworkService), contracts);
            // A connection is made by its factory with the parameters of the funnel chosen at the time.
            ResolveEach(container, contracts.Where(c => c != typeof(Aftermath.Client.Services.Network.IMetaConnection)).ToArray());
            Assert.NotNull(container.Resolve<IFactory<Aftermath.Client.Services.Network.MetaConnectionParameters, Aftermath.Client.Services.Network.IMetaConnection>>()
                .Create(new Aftermath.Client.Services.Network.MetaConnectionParameters { Endpoint = "ws://127.0.0.1:1/", PingInterval = 1000, Timeout = 1 }));
        }

        [Fact]
        public void TheMenuSceneResolvesAllItBinds()
        {
            var errors = new System.Collections.Generic.List<string>();
            // The scene context installs during its first frame, and Zenject reports failures
            // there through the log, not through exceptions to this test.
            Application.LogCallback listener = (message, trace, type) =>
            {
                if (type == LogType.Exception || type == LogType.Error) errors.Add(message);
            };
            Application.logMessageReceived += listener;
            var scene = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/LauncherScene"));
            var context = scene.GetComponent<SceneContext>();
            EngineLoop.RunFrames(1);
            // Unsubscribed before asserting, so the listener never outlives the test.
            Application.logMessageReceived -= listener;
            // All logged errors are joined into a single failure message.
            Assert.True(errors.Count == 0, string.Join("\n", errors));
            var container = context.Container;
            Assert.NotNull(container);
            var contracts = PlainContracts(container);

            Assert.Contains(typeof(Aftermath.Client.Presentation.ViewModels.Windows.MainWindow), contracts);
            Assert.Contains(typeof(Aftermath.Client.Services.Match.IFindMatchService), contracts);
            ResolveEach(container, contracts);
        }
    }
}
