/*
 * Binds one league entry of the balance data for the leagues list. UpdateModel stores the balance
 * record, then looks up the league's icon, background and title key in LeaguesConfig by Id.
 * LeaguesListViewModel creates these through the nested factory and marks the player's league with
 * SetPlayerLeague.
 */
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs.Leaderboards;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.Windows.Leagues
{
	[Binding]
	public sealed class LeagueViewModel : ViewModel<LeaguesBalanceData.League>
	{
		private readonly LeaguesConfig _leaguesConfig;
		private readonly ILocalizationService _localizationService;

		public LeagueViewModel(LeaguesConfig leaguesConfig, ILocalizationService localizationService)
		{
			_leaguesConfig = leaguesConfig;
			_localizationService = localizationService;
		}

		/// <summary>
		/// Exposes the league's ScoresBarrier, which LeaguesListViewModel sorts on.
		/// </summary>
		[Binding]
		public int ScorePoints => Model.ScoresBarrier;

		[Binding]
		public Sprite LeagueIcon { get; private set; }
		
		[Binding]
		public Sprite LeagueIconBack { get; private set; }

		[Binding]
		public bool IsPlayerLeague { get; private set; }

		[Binding]
		public string LeagueTitle { get; private set; }

		[Binding]
		public ILocalizationService LocalizationService => _localizationService;

		/// <summary>
		/// Same record as Model, kept public so LeaguesListViewModel can compare League.Id when it
		/// looks for the player's league.
		/// </summary>
		public LeaguesBalanceData.League League { get; private set; }

		public override void UpdateModel(LeaguesBalanceData.League model)
		{
			base.UpdateModel(model);
			League = model;
			var league = _leaguesConfig.GetLeague(Model.Id);
			LeagueIcon = league.BigIcon;
			LeagueTitle = league.IdLocalizationKey;
			LeagueIconBack = league.Background;
			OnPropertiesChanged("LeagueIcon", "LeagueTitle");
		}

		/// <summary>
		/// Kept apart from UpdateModel because it needs the current player's league id, which only
		/// the parent list model holds.
		/// </summary>
		public void SetPlayerLeague(bool isPlayer)
		{
			IsPlayerLeague = isPlayer;
			OnPropertyChanged(nameof(IsPlayerLeague));
		}

		public sealed class Factory : Factory<LeagueViewModel>
		{
		}
	}
}
