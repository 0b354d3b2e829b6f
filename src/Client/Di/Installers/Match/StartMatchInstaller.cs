/*
 * Prepares the start of a match. It binds the connection and data services and declares the
 * signals that begin and end a match. Install first runs ServicesInstaller with the connecting
 * timeout, then SignalsInstaller. Firing StartMatchSignal runs four commands: starting the match,
 * applying sound settings, applying graphics quality and setting the frame rate.
 * MatchStartedSignal and LeaveMatchSignal are declared here, but HudInstaller and
 * DebugScreenInstaller bind the commands that react to them.
 */
using Aftermath.Client.Commands.Startup;
using Aftermath.Client.Debug;
using Aftermath.Client.GamePlay.Commands;
using Aftermath.Client.GamePlay.Packing;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Signals.GameSettings;
using JetBrains.Annotations;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match
{
    public sealed class StartMatchInstaller : Installer<float, StartMatchInstaller>
    {
        private readonly float _connectingTimeout;

        public StartMatchInstaller(float connectingTimeout)
        {
            _connectingTimeout = connectingTimeout;
        }

        public override void InstallBindings()
        {
            // The timeout is not bound here; it reaches GameplayConnectService only through
            // ServicesInstaller's scoped float binding.
            ServicesInstaller.Install(Container, _connectingTimeout);
            Container.Install<SignalsInstaller>();
        }

        [UsedImplicitly]
        private sealed class SignalsInstaller : Installer<SignalsInstaller>
        {
            public override void InstallBindings()
            {
                Container.DeclareSignalWithInterfaces<StartMatchSignal>();

                Container.BindSignalToCommand<StartMatchSignal, StartMatchCommand>();

                Container.BindSignalToCommand<StartMatchSignal, InitializeSoundManagerSettingsCommand>();

                Container.BindSignalToCommand<StartMatchSignal, InitializeGraphicsQualitySettingsCommand>();

                Container.DeclareSignalWithInterfaces<MatchStartedSignal>();

                Container.DeclareSignalWithInterfaces<LeaveMatchSignal>();

                // The lambda supplies the command's int argument, which is always 30 for this
                // signal.
                Container.BindSignalToCommand<StartMatchSignal, SetApplicationTargetFrameRateCommand, int>(() => 30);
            }
        }

        [UsedImplicitly]
        private sealed class ServicesInstaller : Installer<float, ServicesInstaller>
        {
            private readonly float _connectingTimeout;

            public ServicesInstaller(float connectingTimeout)
            {
                _connectingTimeout = connectingTimeout;
            }

            public override void InstallBindings()
            {
                Container.BindInterfacesAndSelfTo<DeflateStreamProvider>()
                         .AsSingle();

                Container.Bind<IGameplayConnectService>().To<GameplayConnectService>().AsSingle();
                // A second binding lets Zenject treat the service as IDisposable and dispose it
                // when this context is torn down.
                Container.Bind<System.IDisposable>().To<GameplayConnectService>().AsSingle();
                // The scoped binding keeps this timeout away from any other type that injects a
                // plain float.
                Container.Bind<float>().FromInstance(_connectingTimeout).WhenInjectedInto<GameplayConnectService>();

                Container.Bind<IPlayerAvatarIdService>()
                         .To<PlayerAvatarService>()
                         .AsSingle();

                Container.BindInterfacesAndSelfTo<RuleBookService>()
                         .AsSingle();
            }
        }
    }
}
