/*
 * Confirms leaving a match. Leaving records a leave as the match end type and then dispatches the
 * leave action. Cancelling hides this window and opens the gameplay settings window again.
 */
using UnityWeld.Binding;

using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models;
using Aftermath.Client.Presentation.Binding;
using Aftermath.Client.Signals;
using Aftermath.Client.GamePlay.Signals;
using Aftermath.Client.Analytics;

using Aftermath.Client.Services.Localization;

namespace Aftermath.Client.Presentation.ViewModels.Windows
{
    [Binding]
    public class DoYouWantExitMatchWindow : Window<EmptyModel>
    {
        private readonly ILeaveGameplayAction _leaveGame;
        private readonly IGameplayTechnicalStatisticsCollector _gameplayTechnicalStatisticsCollector;
        private readonly ILocalizationService _localizationService;
        private readonly IOpenGameplaySettingsWindowAction _openGameplaySettingsWindowAction;

        #region Creators

        public DoYouWantExitMatchWindow(
                IView view, 
                IViewModelBinding binding, 
                ILeaveGameplayAction leaveGame, 
                ILocalizationService localizationService,
                IOpenGameplaySettingsWindowAction openGameplaySettingsWindowAction,
                IGameplayTechnicalStatisticsCollector gameplayTechnicalStatisticsCollector) : base(view, binding)
        {
            _leaveGame = leaveGame;
            _localizationService = localizationService;
            _openGameplaySettingsWindowAction = openGameplaySettingsWindowAction;
            _gameplayTechnicalStatisticsCollector = gameplayTechnicalStatisticsCollector;
        }
        #endregion

        #region Bindings

        [Binding]
        public ILocalizationService LocalizationService
        {
            get
            {
                return _localizationService;
            }
        }


        #region Commands

        [Binding]
        public void LeaveGame()
        {
            // The end type reaches the statistics collector before the leave action is dispatched.
            _gameplayTechnicalStatisticsCollector.TrackMatchEndType(GameplayTechnicalStatistics.EndType.Leave);
            _leaveGame.Dispatch();
        }


        [Binding]
        public void Cancel()
        {
            // Hiding and then reopening settings returns the player to the window that
            // GameplaySettingsWindow.ExitGamePlay hid before opening this one.
            Hide();
            _openGameplaySettingsWindowAction.Dispatch();
        }

        #endregion

        #endregion
    }
}
