/*
 * Brings the player to the main lobby window. Execute resets the lobby character animation and
 * refreshes the lootbox model from the session. It then fills the main window model with
 * character, name and tutorial flag, plus league balance data when a league is available, and
 * turns multitouch off. ShowMainWindow dispatches the model, shows the window, reports the
 * main-window step to the app start funnel collector, signals that the main window opened, and
 * finally hides the window that Execute stored in a field.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using Presentation.ViewModels.Windows;
    using Core.Presentation;
    using Client.Signals.ViewUpdateSignals;
    using Client.Services.Leagues;
    using Client.Signals.MainWindow;
    using Client.Models;
    using Client.Models.Leagues;
    using Client.Signals;
    using Client.GamePlay.Views;
    using Client.Services.Tutorial;
    using Aftermath.Client.Analytics;
    using Client.Views.UI.Input;

    public sealed class OpenMainWindowCommand : ICommand<IView>
    {
        private readonly IView _mainWindow;

        private readonly IMainWindowModelUpdatedAction _mainWindowModelUpdatedAction;
        private readonly ILootBoxesModelUpdatedAction _lootBoxesModelUpdatedAction;
        
        private readonly ICharacterStateInvalidatedAction _characterStateInvalidatedAction;
        private readonly TutorialNotificationStorage _tutorialStorage;
        private readonly IAppStartFunnelCollector _appStartFunnelCollector;

        private readonly PersistentUIInput _input;

        private readonly MainWindowModel _mainWindowModel;
        private readonly SessionModel _sessionModel;
        private readonly PlayerCurrentLeagueModel _currentLeagueModel;
        private readonly LootBoxesModel _lootBoxesModel;
        private readonly LeagueBalanceDataProvider _leagueBalanceDataProvider;
        private readonly IOnOpenedMainWindowAction _onOpenedMainWindowAction;
        /// <summary>
        /// Window being left, kept from Execute for use in ShowMainWindow. It may be null, in which
        /// case nothing is hidden.
        /// </summary>
        private IView _window;

        public OpenMainWindowCommand(
            MainWindow mainWindow,
            IMainWindowModelUpdatedAction mainWindowModelUpdatedAction,
            ILootBoxesModelUpdatedAction lootBoxesModelUpdatedAction,
            MainWindowModel mainWindowModel,
            SessionModel sessionModel,
            LootBoxesModel lootBoxesModel,
            LeagueBalanceDataProvider leagueBalanceDataProvider,
            IOnOpenedMainWindowAction onOpenedMainWindowAction,
            PlayerCurrentLeagueModel currentLeagueModel,
            ICharacterStateInvalidatedAction characterStateInvalidatedAction,
            TutorialNotificationStorage tutorialStorage,
            IAppStartFunnelCollector appStartFunnelCollector,
            PersistentUIInput input)
        {
            _mainWindow = mainWindow;
            _mainWindowModelUpdatedAction = mainWindowModelUpdatedAction;

            _lootBoxesModelUpdatedAction = lootBoxesModelUpdatedAction;
            _characterStateInvalidatedAction = characterStateInvalidatedAction;
            _mainWindowModel = mainWindowModel;
            _sessionModel = sessionModel;
            _lootBoxesModel = lootBoxesModel;
            _leagueBalanceDataProvider = leagueBalanceDataProvider;
            _onOpenedMainWindowAction = onOpenedMainWindowAction;
            _currentLeagueModel = currentLeagueModel;
            _tutorialStorage = tutorialStorage;
            _appStartFunnelCollector = appStartFunnelCollector;
            _input = input;
        }

        void ICommand<IView>.Execute(IView window)
        {
            _window = window;
            // Puts the character back into the lobby animation context before the window displays
            // it.
            _characterStateInvalidatedAction.Dispatch(new CharacterParameters() { CharacterAnimationContext = CharacterAnimationContext.Lobby });
            _lootBoxesModel.DailyGames = _sessionModel.DailyGames;
            _lootBoxesModel.Lootboxes = _sessionModel.Lootboxes;
            _lootBoxesModelUpdatedAction.Dispatch(_lootBoxesModel);

            _mainWindowModel.Character = _sessionModel.Character;
            _mainWindowModel.PlayerName = _sessionModel.PlayerName;
            _mainWindowModel.IsTutorialViewed = _tutorialStorage.IsTutorialViewed;

            // League data is loaded only when a league is available. Otherwise LeaguesBalanceData
            // keeps whatever the shared model held before.
            if(_currentLeagueModel.IsLeagueAvaliable)
            {
                var data = _leagueBalanceDataProvider.LoadLeagueBalanceData();
                _mainWindowModel.LeaguesBalanceData = data;
            }

            // Multitouch on the persistent UI input is switched off while the lobby is shown.
            _input.ToggleMultitouch(false);
            ShowMainWindow();
        }

        /// <summary>
        /// The model is dispatched before Show so the window appears with current data. The old
        /// window is hidden last, after the opened signal.
        /// </summary>
        void ShowMainWindow()
        {
            _mainWindowModelUpdatedAction.Dispatch(_mainWindowModel);
            _mainWindow.Show();
            _appStartFunnelCollector.OnMainWindow();
            _onOpenedMainWindowAction.Dispatch();

            if(_window != null)
                _window.Hide();
        }
    }
}
