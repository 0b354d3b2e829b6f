/*
 * Sets up the application start sequence and the server-config services. The startup signal fans
 * out to three commands: startup, sound settings and graphics quality. Authentication triggers
 * fetching the account, completed authorization triggers loading the balance config, and a
 * server-config model update triggers a session status check. The installer also declares the
 * IView-carrying signals that other meta installers bind to windows, and binds SplashWindowModel.
 * InstallBindings runs the model, signal and presentation installers in that order.
 */
using Aftermath.Client.Commands.Leagues;
using Aftermath.Client.Commands.Startup;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Services.ServerConfigs;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.Client.Signals.PostCombat;
using Aftermath.Client.Signals.ServerConfigs;
using Aftermath.ClientConfigs;
using JetBrains.Annotations;
using Zenject;
using ValueReferenceParam = Aftermath.Client.Di.ValueReferenceParam<bool>;

namespace Aftermath.Client.Di.Installers.Meta
{
    public sealed class StartupInstaller: Installer<StartupInstaller>
    {
        [UsedImplicitly]
        private sealed class ModelInstaller: Installer<ModelInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindModel<SplashWindowModel>();
            }
        }

        [UsedImplicitly]
        private sealed class SignalsInstaller: Installer<SignalsInstaller>
        {
            public override void InstallBindings()
            {
                Container.DeclareSignalWithInterfaces<ApplicationStartupSignal>();
                Container.DeclareSignalWithInterfaces<ServerConfigModelUpdatedSignal, ValueReferenceParam>();
                // The loaded-config signal carries the transport ClientMetaConfig type, referenced
                // by its full namespace.
                Container.DeclareSignalWithInterfaces<ServerConfigLoadedSignal, com.solvovel.aftermath.gameconfig.model.client.transport.ClientMetaConfig>();
                Container.DeclareSignalWithInterfaces<AuthenticatedSignal>();
                Container.DeclareSignalWithInterfaces<OnAuthorizationCompletedSignal>();

                Container.BindSignalToCommand<ApplicationStartupSignal, StartupCommand>();
                Container.BindSignalToCommand<ApplicationStartupSignal, InitializeSoundManagerSettingsCommand>();
                Container.BindSignalToCommand<ApplicationStartupSignal, InitializeGraphicsQualitySettingsCommand>();
                Container.BindSignalToCommand<AuthenticatedSignal, GetAccountCommand>();
                Container.BindSignalToCommand<OnAuthorizationCompletedSignal, LoadBalanceConfigCommand>();
                // The command is bound without an argument, even though the signal carries a
                // ValueReferenceParam.
                Container.BindSignalToCommandWithoutArg<ServerConfigModelUpdatedSignal, CheckSessionModelStatusCommand, ValueReferenceParam>();

                // These IView signals are only declared here. SignedInSignal is bound just below.
                // Others are bound in feature installers, such as PlayerNameMissedSignal in
                // PlayerNameChoosingInstaller and MatchResultsWaitingSignal in
                // PostCombatInstaller.
                Container.DeclareSignalWithInterfaces<UnassignedCharacterSignal, IView>();
                Container.DeclareSignalWithInterfaces<PlayerNameMissedSignal, IView>();
                Container.DeclareSignalWithInterfaces<CharacterLevelUpSignal, IView>();
                Container.DeclareSignalWithInterfaces<SignedInSignal, IView>();
                Container.DeclareSignalWithInterfaces<MatchResultsWaitingSignal, IView>();

                Container.BindSignalToCommand<SignedInSignal, UpdateUserLeagueDataCommand, IView>();

                // The provider and its local and remote storages are each bound as one shared
                // instance.
                Container.Bind<IServerConfigProvider>().To<ServerConfigProvider>().AsSingle();
                Container.Bind<IServerConfigLocalStorage>().To<ServerConfigLocalStorage>().AsSingle();
                Container.Bind<IServerConfigRemoteStorage>().To<ServerConfigRemoteStorage>().AsSingle();
            }
        }

        [UsedImplicitly]
        private sealed class PresentationInstaller: Installer<PresentationInstaller>
        {
            public override void InstallBindings()
            {
            }
        }

        public override void InstallBindings()
        {
            ModelInstaller.Install(Container);
            SignalsInstaller.Install(Container);
            PresentationInstaller.Install(Container);
        }
    }
}
