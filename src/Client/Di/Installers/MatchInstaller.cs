/*
 * Scene installer for a match, holding the match, shooting view and shooting hits configs set in
 * the inspector. InstallBindings passes values from MatchConfig into the start, gameplay,
 * presenter and HUD installers, then adds the screen, settings and statistics installers. The
 * debug screen is added only in debug builds. Once the bindings are in place, Start resolves
 * IStartMatchAction and dispatches it to begin the match.
 */
using Aftermath.Client.Di.Installers.Match;
using Aftermath.Client.Di.Installers.Match.PresentationInstallers;
using Aftermath.Client.Di.Installers.Match.UiInstallers;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.ClientConfigs;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Di.Installers
{
    public sealed class MatchInstaller : MonoInstaller<MatchInstaller>
    {
        [SerializeField]
        private MatchConfig _matchConfig;

        [SerializeField]
        private ShootingViewFactoryConfig _shootingViewFactoryConfig;

        [SerializeField]
        private ShootingHitsConfig _shootingHitsConfig;

        /// <summary>
        /// Unity calls Start after the scene context has run InstallBindings, so every binding
        /// below is available to this resolve.
        /// </summary>
        public override void Start()
        {
            var actionStartMatch = Container.Resolve<IStartMatchAction>();
            actionStartMatch.Dispatch();
        }

        public override void InstallBindings()
        {
            // Done first, while InstallBindings runs on Unity's main thread and before any other
            // installer.
            InitThreadHelper();

            // AuthorizationTimeout becomes the connecting timeout that GameplayConnectService
            // receives.
            StartMatchInstaller.Install(Container, _matchConfig.AuthorizationTimeout);

            GamePlayInstaller.Install(Container, new GamePlayInstaller.Parameters
            {
                BufferSize = _matchConfig.ServerStatesBufferSize,
                HistorySize = _matchConfig.GameHistorySize,
                ConnectingAttemps = _matchConfig.ConnectingAttemps,
                MatchEndTime = _matchConfig.MatchEndedShownTime,
                InitialBufferSize = _matchConfig.InitialStatesCount,
                TimeToForceDisconnectWhenSkips = _matchConfig.TimeToForceDisconnectWhenSkips,
                TimeToForceDisconnectWhenHighLatency = _matchConfig.TimeToForceDisconnectWhenHighLatency,
            });

            Container.Install<PredictionInstaller>();

            PresentersInstaller.Install(Container, _shootingViewFactoryConfig, _shootingHitsConfig);

            Container.Install<GameHintsInstaller>();

            HudInstaller.Install(Container, _matchConfig.LeaveMatchScene);

            Container.Install<MatchStatisticsScreenInstaller>();

            Container.Install<ReconnectingScreenInstaller>();

            Container.Install<DisconnectedScreenInstaller>();

            Container.Install<MatchEndedScreenInstaller>();

            Container.Install<GameplaySettingsInstaller>();

            Container.Install<TechnicalStatisticsInstaller>();

            // In non-debug builds the cheats, the debug window and its MatchStartedSignal command
            // are not bound.
            if (UnityEngine.Debug.isDebugBuild)
            {
                Container.Install<DebugScreenInstaller>();
            }
        }

        private void InitThreadHelper()
        {
            UnityThreading.Dispatcher dispatcher = UnityThreadHelper.Dispatcher;
        }
    }
}
