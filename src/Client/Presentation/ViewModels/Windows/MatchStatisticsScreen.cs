/*
 * Drives the in-match statistics screen: it exposes the kill info, leaderboard, score and match
 * timer view models it was given and tracks the respawn countdown from the statistics model. On
 * each update the countdown is rounded up to whole seconds, and its change is announced only when
 * that whole number changes. Progress is copied and announced on every update.
 */
using System;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Presentation.ViewModels.KillLog;
using Zenject;
using Aftermath.Client.Core.Presentation;
using UnityWeld.Binding;
using Aftermath.Client.Services.Localization;

namespace Aftermath.Client.Presentation.ViewModels.Windows {

	[Binding]
	public sealed class MatchStatisticsScreen : Window<MatchStatisticsModel> {

		#region Fields

		readonly KillInfoViewModel _killInfoViewModel;
		readonly LeaderboardViewModel _leaderboardViewModel;
		readonly ScoreViewModel _scoreViewModel;
		readonly MatchTimerViewModel _matchTimerViewModel;
		readonly ILocalizationService _localizationService;

		/// <summary>
		/// Last announced whole-second value; it starts at 0, so a first update that rounds to 0
		/// announces no SecondsLeft change.
		/// </summary>
		int _secondsLeftInt;

		#endregion

		public MatchStatisticsScreen(
			IView view,
			IViewModelBinding binding,
			LeaderboardViewModel leaderboardViewModel,
			KillInfoViewModel killInfoViewModel,
			ScoreViewModel scoreViewModel,
			MatchTimerViewModel matchTimerViewModel,
			ILocalizationService localizationService) : base(view, binding) {

			_killInfoViewModel = killInfoViewModel;
			_leaderboardViewModel = leaderboardViewModel;
			_localizationService = localizationService;
			_scoreViewModel = scoreViewModel;
			_matchTimerViewModel = matchTimerViewModel;
		}

		#region Properties

		[Binding]
		public float SecondsLeft { get; private set; }

		[Binding]
		public float Progress { get; private set; }

		[Binding]
		public KillInfoViewModel KillInfoViewModel {
			get {
				return _killInfoViewModel;
			}
		}

		[Binding]
		public LeaderboardViewModel LeaderboardViewModel {
			get {
				return _leaderboardViewModel;
			}
		}

		[Binding]
		public ScoreViewModel ScoreViewModel {
			get {
				return _scoreViewModel;
			}
		}

		[Binding]
		public MatchTimerViewModel MatchTimerViewModel {
			get {
				return _matchTimerViewModel;
			}
		}

		[Binding]
		public ILocalizationService LocalizationService {
			get {
				return _localizationService;
			}
		}

		#endregion

		#region Methods

		public override void UpdateModel(MatchStatisticsModel model) {
			base.UpdateModel(model);

			// Rounds up so the display never shows fewer seconds than remain, e.g. 2.3 becomes 3
			// and 3.0 stays 3.
			var ceilTimeToRespawn = Math.Ceiling(model.TimeToRespawn);

			// Compares whole seconds so fractional updates within the same second cause no
			// rebinding; e.g. 2.9 and 2.1 both round to 3.
			if ((int)ceilTimeToRespawn != _secondsLeftInt) {
				SecondsLeft = (float)ceilTimeToRespawn;
				_secondsLeftInt = (int)ceilTimeToRespawn;

				OnPropertyChanged("SecondsLeft");
			}

			Progress = model.Progress;

			// Raised unconditionally, even when the value is unchanged.
			OnPropertyChanged("Progress");
		}

		#endregion
	}
}
