/*
 * Hides the loader and, if daily game data exists, passes its reset time to the reset service. It
 * then dispatches exactly one signal, chosen by checking the session model in a fixed order: no
 * character, missing player name, match results waiting, pending level-up, and otherwise signed
 * in. Every signal carries the splash window as its payload.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.PostCombat;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Startup
{
	public sealed class CheckSessionModelStatusCommand : ICommand
	{
		private readonly DailyMatchesProgressResetService _dailyMatchesProgressResetService;
		private readonly IUnassignedCharacterAction _unassignedCharacterAction;
		private readonly IPlayerNameMissedAction _playerNameMissedAction;
		private readonly ICharacterLevelUpAction _characterLevelUpAction;
		private readonly IMatchResultsWaitingAction _matchResultsWaitingAction;
		private readonly ISignedInAction _signedInAction;
		private readonly IView _splashWindow;
		private readonly SessionModel _sessionModel;
		private readonly IView _loaderWindow;

		public CheckSessionModelStatusCommand(
			DailyMatchesProgressResetService dailyMatchesProgressResetService,
			IUnassignedCharacterAction unassignedCharacterAction,
			IPlayerNameMissedAction playerNameMissedAction,
			ICharacterLevelUpAction characterLevelUpAction,
			ISignedInAction signedInAction,
			SplashWindow splashWindow,
			SessionModel sessionModel,
			LoaderWindow loaderWindow,
			IMatchResultsWaitingAction matchResultsWaitingAction)
		{
			_dailyMatchesProgressResetService = dailyMatchesProgressResetService;
			_unassignedCharacterAction = unassignedCharacterAction;
			_playerNameMissedAction = playerNameMissedAction;
			_characterLevelUpAction = characterLevelUpAction;
			_signedInAction = signedInAction;
			_splashWindow = splashWindow;
			_sessionModel = sessionModel;
			_loaderWindow = loaderWindow;
			_matchResultsWaitingAction = matchResultsWaitingAction;
		}

		public void Execute()
		{
			_loaderWindow.Hide();
			
			// When DailyGames is null the reset service is not updated.
			if(_sessionModel.DailyGames != null)
				_dailyMatchesProgressResetService.SetTime(_sessionModel.DailyGames.ResetTime);

			// The order of checks matters. The level-up branch reads Character, so the null check
			// must come first. For example, a session with no character and waiting match results
			// goes to the unassigned-character signal.
			if (_sessionModel.Character == null)
			{
				_unassignedCharacterAction.Dispatch(_splashWindow);
			}
			else if (_sessionModel.PlayerName == null)
			{
				_playerNameMissedAction.Dispatch(_splashWindow);
			}
			else if (_sessionModel.MatchResultsWaiting)
			{
				_matchResultsWaitingAction.Dispatch(_splashWindow);
			}
			else if (_sessionModel.Character.LevelUp != null)
			{
				_characterLevelUpAction.Dispatch(_splashWindow);
			}
			else
			{
				// Reached only when a character and a player name exist, no results are waiting
				// and LevelUp is null.
				_signedInAction.Dispatch(_splashWindow);
			}
		}
	}
}
