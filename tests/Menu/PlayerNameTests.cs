using System;
using System.IO;
using System.Reflection;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Di;
using Aftermath.Client.Di.Installers.Meta;
using Aftermath.Client.Di.Installers.Project;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Crashlytics;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Services.Network;
using Aftermath.Client.Signals;
using Aftermath.ClientConfigs;
using MetaServer;
using UnityEngine;
using Xunit;
using Zenject;

namespace Tests.Menu
{
    /// <summary>
    /// The player name job against the stand-in meta server: the window's confirm goes through
    /// PlayerNameConfirmationSignal and ConfirmPlayerNameCommand to the account service; an empty
    /// name comes back invalid and the window shows it as too short.
    /// </summary>
    [Collection("Engine")]
    public sealed class PlayerNameTests : IDisposable
    {
        private readonly MetaServerHost _server = new MetaServerHost(0, 7777, BalanceData.LoadDefault());

        public PlayerNameTests()
        {
            EngineLoop.Reset();
            Application.SetDataPaths(Path.Combine(Path.GetTempPath(), "menu-tests-" + Path.GetRandomFileName()), null,
                Path.Combine(AppContext.BaseDirectory, "Resources"));
            _server.Start();
        }

        public void Dispose()
        {
            _server.Dispose();
            EngineLoop.Reset();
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

        /// <summary>The project context's meta connection, as MetaConnectionInstaller binds it, pointed at the stand-in server.</summary>
        private DiContainer ProjectWithMetaConnection()
        {
            var project = new DiContainer();
            var config = ScriptableObject.CreateInstance<MetaConnectionConfig>();
            config._endpoint = _server.Endpoint;
            config._pingInterval = 1000;
            config._connectionRequestTimeoutSeconds = 10;
            var installer = new GameObject("ProjectContext").AddComponent<MetaConnectionInstaller>();
            typeof(MetaConnectionInstaller).GetField("_config", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(installer, config);
            project.Inject(installer);
            installer.InstallBindings();
            project.Bind<ICrashlyticsService>().To<CrashlyticsService>().AsSingle();
            project.Bind<LocalizationConfig>().FromInstance(ScriptableObject.CreateInstance<LocalizationConfig>()).AsSingle();
            project.BindInterfacesTo<LocalizationService>().AsSingle();
            project.Bind<ClientConfig>().FromInstance(ScriptableObject.CreateInstance<ClientConfig>()).AsSingle();
            project.Bind<IAsyncProcessor>().To<AsyncProcessor>().FromNewComponentOnNewGameObject().AsSingle();
            return project;
        }

        private static void ConnectAndAuthenticate(DiContainer project)
        {
            var connection = project.Resolve<IFactory<MetaConnectionParameters, IMetaConnection>>()
                .Create(project.Resolve<Aftermath.Common.Utils.IProvider<MetaConnectionParameters>>().Get());
            var service = project.Resolve<IMetaNetworkService>();
            service.SetMetaConnection(connection);
            bool connected = false;
            connection.OnConnect += () => connected = true;
            connection.ConnectAsync();
            Assert.True(Pump(() => connected), "no connection to the meta server");
            service.StartMetaService();

            ServerToClient answer = null;
            project.Resolve<IProtoRestService>().Request(new ClientToServer
            {
                Request = new RequestEnvelope
                {
                    AuthAccount = new AuthAccountRequest { Factors = new AuthAccountRequest.Types.Factors { InstallToken = new InstallToken { Value = "" } } }
                }
            }, response => answer = response);
            Assert.True(Pump(() => answer != null), "no answer to the sign-in");
            Assert.NotNull(answer.Response.Success);
        }

        [Fact]
        public void AnEmptyNameComesBackInvalidAndTheWindowSaysItIsTooShort()
        {
            var project = ProjectWithMetaConnection();
            ConnectAndAuthenticate(project);

            var scene = new DiContainer(project);
            scene.DeclareSignalWithInterfaces<PlayerNameMissedSignal, Aftermath.Client.Core.Presentation.IView>();
            scene.DeclareSignalWithInterfaces<SignedInSignal, Aftermath.Client.Core.Presentation.IView>();
            var signedIn = 0;
            scene.Resolve<ISignedInEvent>().AddListener(view => signedIn++);
            scene.BindViewModel<LoaderWindow>();
            PlayerNameChoosingInstaller.Install(scene);

            var window = scene.Resolve<PlayerNameChoosingWindow>();
            window.PlayerName = "";
            var changed = 0;
            window.PropertyChanged += (sender, args) => changed++;
            window.ConfirmPlayerName();

            Assert.True(Pump(() => changed > 0), "the window heard nothing back");
            Assert.True(window.PlayerNameTooShort);
            Assert.False(window.PlayerNameTooLong || window.PlayerNameNotUnique || window.PlayerNameContainsNotAllowableCharacters);
            Assert.Equal(0, signedIn);
        }
    }
}
