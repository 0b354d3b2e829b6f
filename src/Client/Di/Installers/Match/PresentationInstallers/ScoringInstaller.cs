/*
 * Registers scoring: the score models, the score presenter, the score and leaderboard view models,
 * and the show and hide leaderboard signals, with a command bound to each signal.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Presentation.ScorePresentation;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Presentation.ViewModels;
using UnityEngine;
using Zenject;
using Aftermath.Client.GamePlay.Commands;

namespace Aftermath.Client.Di.Installers.Match.PresentationInstallers
{
	public sealed class ScoringInstaller : Installer<ScoringInstaller>
	{
		public override void InstallBindings()
		{
			Container.BindModel<ScoreModel>();
			Container.BindModel<PlayerScoreModel>();
			Container.BindInterfacesAndSelfTo<ScorePresenter>().AsSingle();
			Container.Bind<ScoreViewModel>().ToSelf().AsSingle();
			Container.Bind<LeaderboardViewModel>().ToSelf().AsSingle();
			Container.BindViewModel<LeaderboardWindow>();

			// Zenject expects a signal to be declared before it is fired. The WithInterfaces form
			// also lets it be fired or subscribed through the interfaces the signal type
			// implements.
			Container.DeclareSignalWithInterfaces<ShowLeaderboardSignal>();
			Container.DeclareSignalWithInterfaces<HideLeaderboardSignal>();

			Container.BindSignalToCommand<ShowLeaderboardSignal, ShowLeaderboardCommand>();
			Container.BindSignalToCommand<HideLeaderboardSignal, HideLeaderboardCommand>();

			Container.BindFactory<PlayerScoreViewModel, PlayerScoreViewModel.Factory>();
		}
	}
}
