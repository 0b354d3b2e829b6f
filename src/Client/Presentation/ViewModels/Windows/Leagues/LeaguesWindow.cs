/*
 * Hosts three league tabs (my league, global top and league list), each backed by its own injected
 * child view model. The tab commands only dispatch open actions. The resulting LeaguesWindowModel
 * comes back through UpdateModel, whose flags decide which tab shows and which child is refreshed.
 * Closing dispatches a league-viewed action, then the signed-in action with this window's view.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Services.Leagues;
using Aftermath.Client.Services.Localization;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.Leagues;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Windows.Leagues
{
	[Binding]
	public sealed class LeaguesWindow : Window<LeaguesWindowModel>
	{
		private readonly ILocalizationService _localizationService;
		private readonly IOpenMyLeagueWindowAction _openMyLeagueWindowAction;
		private readonly IOpenTop100LeagueWindowAction _openTop100LeagueWindowAction;
		private readonly IOpenLeagueListWindowAction _openLeagueListWindowAction;
		private readonly ILeagueViewedAction _leagueViewedAction;
		private readonly ISignedInAction _signedInSignal;

		public LeaguesWindow(IView view, IViewModelBinding binding, ILocalizationService localizationService, MyLeagueViewModel myLeagueViewModel, GlobalLeagueViewModel globalLeagueViewModel,
			LeaguesListViewModel leaguesListViewModel, IOpenMyLeagueWindowAction openMyLeagueWindowAction, IOpenTop100LeagueWindowAction openTop100LeagueWindowAction,
			IOpenLeagueListWindowAction openLeagueListWindowAction, ILeagueViewedAction leagueViewedAction, ISignedInAction signedInSignal)
			: base(view, binding)
		{
			_localizationService = localizationService;
			MyLeagueViewModel = myLeagueViewModel;
			GlobalLeagueViewModel = globalLeagueViewModel;
			LeaguesListViewModel = leaguesListViewModel;
			_openMyLeagueWindowAction = openMyLeagueWindowAction;
			_openTop100LeagueWindowAction = openTop100LeagueWindowAction;
			_openLeagueListWindowAction = openLeagueListWindowAction;
			_leagueViewedAction = leagueViewedAction;
			_signedInSignal = signedInSignal;
		}

		[Binding]
		public ILocalizationService LocalizationService => _localizationService;

		[Binding]
		public MyLeagueViewModel MyLeagueViewModel { get; private set; }

		[Binding]
		public GlobalLeagueViewModel GlobalLeagueViewModel { get; private set; }

		[Binding]
		public LeaguesListViewModel LeaguesListViewModel { get; private set; }

		/// <summary>
		/// Reads the flag from the current model; all three flags are announced together at the
		/// start of each UpdateModel.
		/// </summary>
		[Binding]
		public bool IsMyLeagueActive => Model.IsMyLeagueActive;

		[Binding]
		public bool IsGlobalLeagueActive => Model.IsGlobalLeagueActive;

		[Binding]
		public bool IsLeagueListActive => Model.IsLeaguesListActive;

		/// <summary>
		/// Does not switch tabs itself; the visible tab changes only when a new model with the
		/// matching flag arrives through UpdateModel.
		/// </summary>
		[Binding]
		public void OpenMyLeague()
		{
			_openMyLeagueWindowAction.Dispatch();
		}

		[Binding]
		public void OpenGlobalLeague()
		{
			_openTop100LeagueWindowAction.Dispatch();
		}

		[Binding]
		public void OpenLeagueList()
		{
			_openLeagueListWindowAction.Dispatch();
		}

		/// <summary>
		/// The league-viewed action is dispatched first; then the signed-in action receives this
		/// window's view.
		/// </summary>
		[Binding]
		public void CloseWindow()
		{
			_leagueViewedAction.Dispatch();
			_signedInSignal.Dispatch(View);
		}

		/// <summary>
		/// Only children whose flag is set are updated, so inactive tabs keep their last model. For
		/// example, with only IsLeaguesListActive true, MyLeagueModel is not read even if it is
		/// set.
		/// </summary>
		public override void UpdateModel(LeaguesWindowModel model)
		{
			base.UpdateModel(model);
			OnPropertiesChanged("IsMyLeagueActive", "IsGlobalLeagueActive", "IsLeagueListActive");
			if (model.IsMyLeagueActive)
			{
				MyLeagueViewModel.UpdateModel(model.MyLeagueModel);
			}
			if (model.IsGlobalLeagueActive)
			{
				GlobalLeagueViewModel.UpdateModel(model.GlobalLeagueModel);
			}
			if (model.IsLeaguesListActive)
			{
				LeaguesListViewModel.UpdateModel(model.LeaguesListModel);
			}
		}
	}
}
