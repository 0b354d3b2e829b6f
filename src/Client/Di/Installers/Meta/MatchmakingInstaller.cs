/*
 * Builds the matchmaking container: the match and window models, the signal-to-command chain from
 * starting a search to loading the level or leaving, the matchmaking window, the analytics helper
 * and the find-match services. FindMatchSignal starts the search. MatchFoundSignal carries a
 * MatchInfo whose MapName is handed to LoadLevelCommand. Either LevelLoadedSignal or
 * MatchMakingLeftSignal closes the window, and MatchMakingLeftSignal also reopens the main window
 * and stops progress. Two configs assigned in the Unity inspector supply the map name and the
 * hard-load flag.
 */
using JetBrains.Annotations;
using Aftermath.Client.Commands;
using Aftermath.Client.Di.Installers.Project;
using Aftermath.Client.GamePlay.LocalSimulation;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.Models.Matchmaking;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Match;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.ClientConfigs;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    public sealed class MatchmakingInstaller : MonoInstaller<MatchmakingInstaller>
    {
        /// <summary>
        /// Both fields are set in the Unity inspector. If either is left empty, InstallBindings
        /// throws a NullReferenceException when it reads from that field.
        /// </summary>
        [SerializeField] private MatchmakingConfig _matchmakingConfig;
        [SerializeField] private LocalSimulationConfig _localSimulationConfig; 
        
        public override void InstallBindings()
        {
            ModelInstaller.Install(Container);
            SignalsInstaller.Install(Container);
            PresentationInstaller.Install(Container);
            AnalyticsHelperInstaller.Install(Container);
            
            Container.BindInterfacesAndSelfTo<FindMatchService>().AsSingle();
            Container.BindInterfacesAndSelfTo<FakeFindingMatchProgressService>().AsSingle();
            // WhenInjectedInto limits these primitive bindings to FindMatchService, so no other
            // type that asks for a bool or string receives the hard-load flag or the map name.
            // Both values are read once, at install time.
            Container.Bind<bool>().FromInstance(_localSimulationConfig.HardLoadMap).WhenInjectedInto<FindMatchService>();
            Container.Bind<string>().FromInstance(_matchmakingConfig.MapName).WhenInjectedInto<FindMatchService>();
            Container.Bind<MatchmakingConfig>().FromInstance(_matchmakingConfig).AsSingle();
            Container.Bind<LocalSimulationConfig>().FromInstance(_localSimulationConfig).AsSingle();
        }
        
        [UsedImplicitly]
        private sealed class ModelInstaller : Installer<ModelInstaller>
        {
            public override void InstallBindings()
            {
                // HasBinding also checks parent containers, so MatchInfo is added to the parent
                // only when no container in the chain has it yet. This keeps it from being bound
                // twice when this installer runs again.
                if (!Container.HasBinding<MatchInfo>())
                {
                    Container.ParentContainer.BindModel<MatchInfo>();
                }

                Container.BindModel<MatchmakingWindowModel>();
            }
        }

        [UsedImplicitly]
        private sealed class SignalsInstaller : Installer<SignalsInstaller>
        {
            public override void InstallBindings()
            {
                Container.DeclareSignalWithInterfaces<MatchmakingProgressStopSignal>();

                Container.BindSignalToCommand<FindMatchSignal, FindMatchCommand, Core.Presentation.IView>();
                // FindMatchSignal fires two commands: FindMatchCommand and, through the WithoutArg
                // variant, SwitchMatchmakingTutorialSlideCommand.
                Container.BindSignalToCommandWithoutArg<FindMatchSignal, SwitchMatchmakingTutorialSlideCommand, Core.Presentation.IView>();
                Container.DeclareSignalWithInterfaces<MatchFoundSignal, MatchInfo>();
                
                Container.BindSignalToCommand<MatchmakingProgressStopSignal, MatchmakingProgressStopCommand>();
                // The lambda reduces the signal's MatchInfo to its MapName, which is the string
                // argument LoadLevelCommand receives.
                Container.BindSignalToCommand<MatchFoundSignal, MatchInfo, LoadLevelCommand, string>(
                    matchInfo => matchInfo.MapName
                );

                Container.DeclareSignalWithInterfaces<LevelLoadedSignal>();
                Container.BindSignalToCommand<LevelLoadedSignal, CloseMatchmakingWindowCommand>();

                Container.DeclareSignalWithInterfaces<LeaveMatchMakingSignal>();
                Container.BindSignalToCommand<LeaveMatchMakingSignal, LeaveMatchMakingCommand>();

                Container.DeclareSignalWithInterfaces<MatchMakingLeftSignal>();
                Container.BindSignalToCommand<MatchMakingLeftSignal, CloseMatchmakingWindowCommand>();
                // The delegate supplies null as the IView argument for OpenMainWindowCommand.
                Container.BindSignalToCommand<MatchMakingLeftSignal, OpenMainWindowCommand, Core.Presentation.IView>(
                    () => null
                    );
                Container.BindSignalToCommand<MatchMakingLeftSignal, MatchmakingProgressStopCommand>();               

                Container.DeclareSignalWithInterfaces<MatchmakingModelUpdatedSignal, MatchmakingWindowModel>();
                Container.BindSignalToUpdateModel<MatchmakingModelUpdatedSignal, MatchmakingWindow, MatchmakingWindowModel>();
            }
        }
        
        [UsedImplicitly]
        private sealed class PresentationInstaller : Installer<PresentationInstaller>
        {
            public override void InstallBindings()
            {
                // The factory takes no arguments, so each MatchmakignProgressStatusViewModel it
                // builds gets its dependencies through injection alone.
                Container.BindFactory<MatchmakignProgressStatusViewModel, MatchmakignProgressStatusViewModel.Factory>();

                Container.BindViewModelForComplexView<MatchmakingWindow>();
            }
        }
    }
}
