/*
 * Registers the post-combat results flow: the PostCombatConfig asset, the signals around match
 * results, the view-model factories used by the results window, and the rewards service. A waiting
 * signal opens the results window. Once the results are viewed, that one signal drives two
 * commands: a level-up check and clearing the waiting flag. Model updates carrying
 * MatchResultsModel are pushed into MatchResultsWindow.
 */
using Aftermath.Client.Commands;
using Aftermath.Client.Commands.PostCombat;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Services;
using Aftermath.Client.Models;
using Aftermath.Client.Models.PostCombat;
using Aftermath.Client.Presentation.ViewModels;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Signals.PostCombat;
using Aftermath.ClientConfigs.PostCombat;
using JetBrains.Annotations;
using Zenject;

namespace Aftermath.Client.Di.Installers.Meta
{
    public sealed class PostCombatInstaller: Installer<PostCombatInstaller>
    {
        public override void InstallBindings()
        {
            // Loaded from the Resources asset named PostCombatConfig and shared as a single
            // instance.
            Container
                .Bind<PostCombatConfig>()
                .FromScriptableObjectResource("PostCombatConfig")
                .AsSingle();
            Container.DeclareSignalWithInterfaces<MatchResultsViewedSignal>();
            Container.DeclareSignalWithInterfaces<Signals.ViewUpdateSignals.MatchResultsModelUpdatedSignal, MatchResultsModel>();
            Container.BindSignalToCommand<MatchResultsWaitingSignal, OpenMatchResultsWindowCommand, IView>();
            // The parameter delegate builds the command's input from the container it is given.
            // The character comes from the SessionModel and the window from the bound
            // MatchResultsWindow, so both must be resolvable when the delegate runs.
            Container.BindSignalToCommand<MatchResultsViewedSignal, CheckCharacterToLevelUpCommand, CheckCharacterToLevelUpCommand.Parameters>(
                container => new CheckCharacterToLevelUpCommand.Parameters
                {
                    Character = container.Resolve<SessionModel>().Character,
                    Window = container.Resolve<MatchResultsWindow>(),
                }
            );
            Container.BindSignalToCommand<MatchResultsViewedSignal, ClearMatchResultsWaitingFlagCommand>();
            Container.BindSignalToUpdateModel<Signals.ViewUpdateSignals.MatchResultsModelUpdatedSignal, MatchResultsWindow, MatchResultsModel>();
            Container.BindFactory<ScoreViewModel, ScoreViewModel.Factory>();
            Container.BindFactory<LeaderboardViewModel, LeaderboardViewModel.Factory>();
            Container.BindFactory<PlayerScoreViewModel, PlayerScoreViewModel.Factory>();
            Container.BindViewModel<MatchResultsWindow>();
            Container.Bind<IMatchRewardsService>().To<MatchRewardsService>().AsSingle();
        }
    }
}
