/*
 * Builds the project-wide Zenject container. It runs a set of sub-installers, binds shared configs
 * and models, and installs analytics, attribution, Facebook, Helpshift, rewards, game settings,
 * meta authentication, match-found and hint parsing services. Most sub-installers are private
 * nested classes, each covering one area such as sounds, logging or local storage. Order matters
 * in one place: the Crashlytics installer runs before the log installer, so its ILogTarget binding
 * already exists when the log installer resolves all log targets. Debug and cheat bindings, and
 * the in-game console log target, are added only in debug builds.
 */
using System.Collections.Generic;
using Aftermath.Client.Analytics;
using Aftermath.Client.Commands.Analytics;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Di.Installers.Project;
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.GamePlay.Hints.ConfigParser;
using Aftermath.Client.GamePlay.Hints.ConfigParser.Converters;
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.Models.PostCombat;
using Aftermath.Client.Models.Rewards;
using Aftermath.Client.Presentation.ViewModels.Rewards;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Application;
using Aftermath.Client.Services.Crashlytics;
using Aftermath.Client.Services.Helpshift;
using Aftermath.Client.Services.LocalStorage;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Services.Tutorial;
using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.Client.Signals.GameSettings;
using Aftermath.Client.Views.UI.Input;
using Aftermath.ClientConfigs;
using Aftermath.Common.Utils;
using JetBrains.Annotations;
using ZENRIVAN.Logs.Extensions.Lunar;
using ZENRIVAN.Logs.Infrastructure;
using ZENRIVAN.Logs.Unity;
using ZENRIVAN.Logs.Utils;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Di.Installers
{
    public sealed class ProjectInstaller : MonoInstaller<ProjectInstaller>
    {
        public override void InstallBindings()
        {
            // Sub-installers add their bindings straight into this container, and the debug-only
            // ones below are skipped in release builds.
            Installer<PresentationInstaller>.Install(Container);
            // The save interval from ClientConfig is passed as the installer's constructor
            // argument and ends up injected into CommonLocalStorageService.
            Installer<float, ServicesInstaller>.Install(Container, _config.SaveIntervalSeconds);
            Installer<MonoSingletonsInstaller>.Install(Container);
            Installer<SoundsInstaller>.Install(Container);
            Installer<CrashlyticsInstaller>.Install(Container);
            Installer<LogInstaller>.Install(Container);
            Installer<LocalizationInstaller>.Install(Container);
            // The debug window, its pages and the console cheats only exist in debug builds.
            if (UnityEngine.Debug.isDebugBuild)
            {
                Installer<DebugInstaller>.Install(Container);
                Installer<CheatsInstaller>.Install(Container);
            }

            Container.Bind<ClientConfig>().FromInstance(_config).AsSingle();
            Container.Bind<MatchResultsModel>().AsSingle();
            Container.Bind<StorageHintData>().AsSingle();
            // Unlike FromScriptableObjectResource, this instantiates a copy of the asset, so
            // runtime changes don't alter the loaded asset.
            Container.Bind<LootboxesVisualsConfig>().FromNewScriptableObjectResource("LootboxesVisualsConfig").AsSingle();

            InstallAnalytics();
            InstallAppsFlyer();
            
            InstallFacebook();
            InstallHelpshift();

            InstallRewards();

            Installer<GameSettingsInstaller>.Install(Container);
            Container.Bind<GraphicsQualityDb>().FromScriptableObjectResource("Graphics/GraphicsQualityDb").AsSingle();

            Installer<AuthentificationOnMetaInstaller>.Install(Container);
            Installer<MatchFoundInstaller>.Install(Container);

            InstallHintsHelpers();
        }

        [UsedImplicitly]
        private void InstallAnalytics()
        {
            var metaEndpoint = _metaConnectionConfig._endpoint;
            // With endpoint selection on, the token is looked up under the fixed key "production"
            // instead of the configured endpoint; otherwise the configured endpoint string itself
            // is the lookup key.
            if (_metaConnectionConfig.UseEndpointSelection)
            {
                metaEndpoint = "production";
            }
            var appmetrToken = _appmetrTokens.GetMobileToken(metaEndpoint);
            // NonLazy makes the container build the analytics instance at startup rather than on
            // first request; its string dependency is the token bound just below.
            Container.BindInterfacesAndSelfTo<AppmetrClientAnalytics>().AsSingle().NonLazy();
            Container.Bind<string>().FromInstance(appmetrToken).WhenInjectedInto<AppmetrClientAnalytics>();
            Container.Bind<IMatchMakerFunnelCollector>().To<MatchMakerFunnelCollector>().AsSingle();
            Container.Bind<IAppStartFunnelCollector>().To<AppStartFunnelCollector>().AsSingle();
        }
        private void InstallAppsFlyer()
        {
            Container.Bind<AppsFlyerConfigs>().FromInstance(_appsFlyerConfigs).AsSingle();
            Container.BindInterfacesAndSelfTo<AppsFlyerService>().AsSingle().NonLazy();
        }
        private void InstallFacebook()
        {
            Container.BindInterfacesAndSelfTo<FacebookService>().AsSingle().NonLazy();
        }

        private void InstallHelpshift()
        {
            Container.Bind<IHelpshiftService>().To<HelpshiftService>().AsSingle();
            // Helpshift callbacks live on a component of a new GameObject, which is created
            // eagerly at startup.
            Container.Bind<IHelpshiftCallbacks>().To<HelpshiftCallbacks>()
                .FromNewComponentOnNewGameObject().AsSingle().NonLazy();
        }

        private void InstallRewards()
        {
            Container.Bind<LevelUpStatsPresentationConfig>().FromNewScriptableObjectResource("LevelUpStatsPresentationConfig").AsSingle();
            Container.BindInterfacesAndSelfTo<RewardViewModel.RewardViewModelsFactory>().AsSingle();
            Container.BindFactory<LeaguePointsRewardViewModel, LeaguePointsRewardViewModel.Factory>();
            Container.BindFactory<LootboxRewardViewModel, LootboxRewardViewModel.Factory>();
            Container.BindFactory<XpRewardViewModel, XpRewardViewModel.Factory>();
            Container.BindFactory<StatRewardViewModel, StatRewardViewModel.Factory>();
        }

        private void InstallHintsHelpers()
        {
            // The converter dictionary comes from ConverterProvider.Default() and is built once,
            // when first resolved.
            Container.Bind<Dictionary<string, IParameterConverter>>().FromMethod(context => ConverterProvider.Default()).AsSingle();
            Container.Bind<IProvider<string, IParameterConverter>>().To<ConverterProvider>().AsSingle();
            Container.Bind<IConditionsInfoCollector>().To<ConditionsInfoCollector>().AsSingle();
            // Condition info is collected through the collector bound above on first resolve, and
            // the resulting dictionary is cached for every later consumer.
            Container.Bind<Dictionary<string, ConditionInfo>>()
                .FromMethod(context => context.Container.Resolve<IConditionsInfoCollector>().Collect()).AsSingle();
        }

        /// <summary>
        /// Assigned in the inspector; it is also bound as a singleton instance for the rest of the
        /// client.
        /// </summary>
        [SerializeField] private ClientConfig _config;
        [SerializeField] private AppmetrTokens _appmetrTokens;
        [SerializeField] private AppsFlyerConfigs _appsFlyerConfigs;
        /// <summary>
        /// Read only by InstallAnalytics to choose the analytics token; MetaConnectionInstaller has
        /// its own config field.
        /// </summary>
        [SerializeField] private MetaConnectionConfig _metaConnectionConfig;

        [UsedImplicitly]
        private sealed class MonoSingletonsInstaller : Installer<MonoSingletonsInstaller>
        {
            public override void InstallBindings()
            {
                // PersistentUIInput is created from a prefab in Resources at startup; the other
                // three are added as components on new GameObjects when first needed.
                Container.Bind<PersistentUIInput>().FromComponentInNewPrefabResource("PersistentUIInput").AsSingle().NonLazy();
                Container.Bind<IAsyncProcessor>().To<AsyncProcessor>().FromNewComponentOnNewGameObject().AsSingle();
                Container.Bind<IApplicationStatesProcessor>().To<ApplicationStatesProcessor>().FromNewComponentOnNewGameObject().AsSingle();
                Container.Bind<ITimeManager>().To<TimeManager>().FromNewComponentOnNewGameObject().AsSingle();
            }
        }

        [UsedImplicitly]
        private sealed class SoundsInstaller : Installer<SoundsInstaller>
        {
            public override void InstallBindings()
            {
                Container.Bind<SoundsConfig>().FromScriptableObjectResource("SoundsConfig").AsSingle();
                Container.Bind<ISoundManager>().To<SoundManager>().AsSingle();
                // Shares one SoundManager with the ISoundManager binding, which lets the container
                // dispose it.
                Container.Bind<System.IDisposable>().To<SoundManager>().AsSingle();
            }
        }

        [UsedImplicitly]
        private sealed class LogInstaller : Installer<LogInstaller>
        {
            public override void InstallBindings()
            {
                if (UnityEngine.Debug.isDebugBuild)
                {
                    // If the factory returns null, no console bindings are added, and only the
                    // file and Crashlytics log targets remain.
                    LunarTargetContainer targetContainer = LunarLogTargetFactory.Create(4096, 512);
                    if (targetContainer != null)
                    {
                        Container.Bind<LunarTargetContainer>().FromInstance(targetContainer).AsCached();
                        
                        // One of several ILogTarget bindings; InitLog resolves all of them and
                        // registers each with LogManager.
                        Container.Bind<ILogTarget>().FromInstance(targetContainer.LogTarget).AsCached();
                        Container.Bind<ILunarConsole>().FromInstance(targetContainer.LunarConsole).AsSingle();
                    }
                }

                // This factory method runs when ILogTarget is resolved in InitLog: it clears old
                // log files under the persistent data path and then creates the file target there.
                Container.Bind<ILogTarget>().FromMethod(ctx =>
                {
                    string dataPath = Application.persistentDataPath;
                    LogFilesManager.ClearLogFiles(dataPath, 1);
                    return LogFilesManager.GetLogFilesTarget(dataPath, 2);
                }).AsCached();

                // Logging is wired only in play mode, so building the container outside play mode
                // adds no targets.
                if (Application.isPlaying)
                {
                    InitLog();
                }
            }

            private void InitLog()
            {
                
                // Both logging singletons must survive scene loads, since this container is
                // project-wide.
                Object.DontDestroyOnLoad(LunarNativeListener.Instance);
                Object.DontDestroyOnLoad(UnityTimeSingletoneBehavior.Instance);
                
                LoadingNotifier notifier = LogManager.LoggerLoadingNotifier;
                if (notifier != null)
                {
                    notifier.LoadingLevelChanged += OnLoadingLevelChanged;
                }
                
                // ResolveAll sees only ILogTarget bindings made before this point: the Crashlytics
                // target, the Lunar one in debug builds, and the file target.
                foreach (ILogTarget target in Container.ResolveAll<ILogTarget>())
                {
                    LogManager.AddLogTarget(target);
                }

                void OnLoadingLevelChanged(LoadingNotifier.LoadingLevel level)
                {
                }
            }
        }

        [UsedImplicitly]
        private sealed class ServicesInstaller : Installer<float, ServicesInstaller>
        {
            /// <summary>
            /// Set by the constructor from ClientConfig.SaveIntervalSeconds.
            /// </summary>
            private readonly float _saveIntervalSeconds;

            public ServicesInstaller(float saveIntervalSeconds)
            {
                _saveIntervalSeconds = saveIntervalSeconds;
            }

            public override void InstallBindings()
            {
                // The bare float is visible only to CommonLocalStorageService.
                Container.Bind<float>().FromInstance(_saveIntervalSeconds).WhenInjectedInto<CommonLocalStorageService>();
                Container.BindInterfacesAndSelfTo<CommonLocalStorageService>().AsSingle();
                Container.Bind<TutorialNotificationStorage>().AsSingle();
                Container.Bind<IAccountIdService>().To<AccountIdService>().AsSingle();
                Container.Bind<IInstallTokenService>().To<InstallTokenService>().AsSingle();
                Container.Bind<IApplicationService>().To<ApplicationService>().AsSingle();
                // Only SceneLoader's interfaces are bound, so the concrete class can't be injected
                // directly.
                Container.BindInterfacesTo<SceneLoader>().AsSingle();
            }
        }

        [UsedImplicitly]
        private sealed class PresentationInstaller : Installer<PresentationInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindViewModel<LoaderWindow>();
                Container.BindViewModel<SplashWindow>();
            }
        }

        [UsedImplicitly]
        private sealed class LocalizationInstaller : Installer<LocalizationInstaller>
        {
            public override void InstallBindings()
            {
                Container.Bind<LocalizationConfig>().FromScriptableObjectResource("LocalizationConfig").AsSingle();
                Container.BindInterfacesTo<LocalizationService>().AsSingle();
            }
        }

        [UsedImplicitly]
        private sealed class CrashlyticsInstaller : Installer<CrashlyticsInstaller>
        {
            public override void InstallBindings()
            {
                Container.Bind<ICrashlyticsService>().To<CrashlyticsService>().AsSingle();
                // AsCached, like the other log targets, so this ILogTarget is one among several
                // resolved together in LogInstaller.
                Container.Bind<ILogTarget>().To<CrashlyticsLogTarget>().AsCached();
            }
        }
    }
}
