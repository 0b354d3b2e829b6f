/*
 * Sets up the in-process meta server and a Zenject project container wired to it, for the menu
 * tests. The constructor resets the engine loop, points the application's data paths at a fresh
 * temporary folder and starts the server. Dispose stops the server and resets the loop again.
 * ProjectWithMetaConnection builds the project bindings, InventoryScene layers a scene container
 * over them, and SignedInProject connects and signs in, using Pump to drive the engine loop while
 * it waits for callbacks. Each instance owns its own server.
 */
using System;
using System.IO;
using System.Reflection;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Di;
using Aftermath.Client.Di.Installers.Meta;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals;
using Aftermath.Client.Di.Installers.Project;
using Aftermath.Client.Services.Crashlytics;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Services.Network;
using Aftermath.ClientConfigs;
using MetaServer;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Menu
{
    /// <summary>
    /// The menu tests' common set-up: the stand-in meta server in-process, and the project
    /// context's meta connection as MetaConnectionInstaller binds it, pointed at that server.
    /// </summary>
    public sealed class MenuServer : IDisposable
    {
        /// <summary>
        /// MetaServerTests expects matched games to report port 7777, the value passed here as the
        /// second argument.
        /// </summary>
        private readonly MetaServerHost _server = new MetaServerHost(0, 7777, BalanceData.LoadDefault());

        public MenuServer()
        {
            // Clears engine loop state left by an earlier test before this one builds anything on
            // it.
            EngineLoop.Reset();
            // A random folder name per instance keeps persisted data from leaking between tests.
            // The third path points at a Resources folder beside the test binaries.
            Application.SetDataPaths(Path.Combine(Path.GetTempPath(), "menu-tests-" + Path.GetRandomFileName()), null,
                Path.Combine(AppContext.BaseDirectory, "Resources"));
            _server.Start();
        }

        public void Dispose()
        {
            // Tears down in reverse of the constructor: the server first, then the engine loop.
            _server.Dispose();
            EngineLoop.Reset();
        }

        /// <summary>
        /// Each pass runs one engine frame and sleeps 1 ms until done returns true, which gives
        /// background network work real time between frames. Done is checked before the first
        /// frame, so a condition that already holds returns true at once. The method returns false
        /// once 10 seconds of wall-clock time have passed.
        /// </summary>
        public static bool Pump(Func<bool> done)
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

        /// <summary>
        /// Builds the project-level bindings the menu scenes expect, with the meta connection bound
        /// as MetaConnectionInstaller binds it from its config.
        /// </summary>
        public DiContainer ProjectWithMetaConnection()
        {
            var project = new DiContainer();
            var config = ScriptableObject.CreateInstance<MetaConnectionConfig>();
            // The endpoint comes from this instance's running server, so the connection reaches
            // that server and no other.
            config._endpoint = _server.Endpoint;
            // These are the same ping interval and 10-second timeout that MetaServerTests passes
            // straight into MetaConnectionParameters.
            config._pingInterval = 1000;
            config._connectionRequestTimeoutSeconds = 10;
            var installer = new GameObject("ProjectContext").AddComponent<MetaConnectionInstaller>();
            // The installer keeps its config in a private field, so it is set by reflection. This
            // must happen before InstallBindings reads it.
            typeof(MetaConnectionInstaller).GetField("_config", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(installer, config);
            // Injecting the installer hands it this container before InstallBindings adds bindings
            // to it.
            project.Inject(installer);
            installer.InstallBindings();
            project.Bind<ICrashlyticsService>().To<CrashlyticsService>().AsSingle();
            project.Bind<LocalizationConfig>().FromInstance(ScriptableObject.CreateInstance<LocalizationConfig>()).AsSingle();
            project.BindInterfacesTo<LocalizationService>().AsSingle();
            project.Bind<ClientConfig>().FromInstance(Resources.Load<ClientConfig>("ClientConfig")).AsSingle();
            // AsyncProcessor is a component, so Zenject puts it on a new GameObject.
            project.Bind<IAsyncProcessor>().To<AsyncProcessor>().FromNewComponentOnNewGameObject().AsSingle();
            project.Bind<LootboxesVisualsConfig>().FromNewScriptableObjectResource("LootboxesVisualsConfig").AsSingle();
            return project;
        }

        /// <summary>
        /// A menu scene container over the project with the character, coming soon, loot box and
        /// inventory parts, in the order MetaInstaller installs them, and the loader window and
        /// sign-in signal that StartupInstaller binds.
        /// </summary>
        public static DiContainer InventoryScene(DiContainer project)
        {
            var scene = new DiContainer(project);
            scene.DeclareSignalWithInterfaces<SignedInSignal, Aftermath.Client.Core.Presentation.IView>();
            scene.BindViewModel<LoaderWindow>();
            CharacterInstaller.Install(scene);
            ComingSoonInstaller.Install(scene);
            LootBoxesInstaller.Install(scene);
            InventoryInstaller.Install(scene);
            return scene;
        }

        /// <summary>The project context, connected and signed in to the stand-in server with a new account.</summary>
        public DiContainer SignedInProject()
        {
            // Builds on a fresh project from ProjectWithMetaConnection, and the caller owns the
            // returned container.
            var project = ProjectWithMetaConnection();
            // Creates the connection through the bound factory, using the parameters the
            // installer's provider builds from the config set above.
            var connection = project.Resolve<IFactory<MetaConnectionParameters, IMetaConnection>>()
                .Create(project.Resolve<Aftermath.Common.Utils.IProvider<MetaConnectionParameters>>().Get());
            var service = project.Resolve<IMetaNetworkService>();
            // The service gets the connection before connecting, so it already holds it when
            // StartMetaService runs.
            service.SetMetaConnection(connection);
            bool connected = false;
            // Subscribed before ConnectAsync so that a connect event raised during the pumped
            // frames is not missed.
            connection.OnConnect += () => connected = true;
            connection.ConnectAsync();
            Assert.True(Pump(() => connected), "no connection to the meta server");
            // Started only after the connection is up, the same order MetaServerTests uses.
            service.StartMetaService();

            ServerToClient answer = null;
            // Signs in with an empty install token. The reply comes through the callback during
            // pumped frames, so Pump waits for answer to be set.
            project.Resolve<IProtoRestService>().Request(new ClientToServer
            {
                Request = new RequestEnvelope
                {
                    AuthAccount = new AuthAccountRequest { Factors = new AuthAccountRequest.Types.Factors { InstallToken = new InstallToken { Value = "" } } }
                }
            }, response => answer = response);
            Assert.True(Pump(() => answer != null), "no answer to the sign-in");
            // A reply with Success set means the sign-in went through rather than coming back as
            // an error.
            Assert.NotNull(answer.Response.Success);
            return project;
        }
    }
}
