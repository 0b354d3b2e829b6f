/*
 * Closes the league-up window, acknowledges the rank change with the server, then refreshes loot
 * box data and optionally opens a chest. IsLeagueChanged is cleared and the main window model is
 * dispatched before the request is sent, so those changes stand even if the server call fails. On
 * success the response's daily games and loot boxes are copied into the shared LootBoxesModel and
 * broadcast. On failure only the loader is hidden.
 */
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Models;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Presentation.ViewModels.Windows.Leagues;
using Aftermath.Client.Services;
using Aftermath.Client.Signals;
using Aftermath.Client.Signals.Leagues;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Leagues
{
    public sealed class CloseLeagueUpWindowCommand : ICommand<CloseLeagueUpWindowParameters>
    {
        private readonly LoaderWindow _loaderWindow;
        private readonly LeagueUpWindow _leagueUpWindow;
        private readonly PlayerCurrentLeagueModel _currentLeagueModel;
        private readonly MainWindowModel _mainWindowModel;
        private readonly LootBoxesModel _lootBoxesModel;
        private readonly IMainWindowModelUpdatedAction _mainWindowModelUpdatedAction;
        private readonly ILootBoxesModelUpdatedAction _lootBoxesModelUpdatedAction;
        private readonly IOpenChestOpeningWindowAction _openChestOpeningWindowAction;
        private readonly IAccountService _accountService;

        public CloseLeagueUpWindowCommand(LoaderWindow loaderWindow, LeagueUpWindow leagueUpWindow, PlayerCurrentLeagueModel currentLeagueModel, MainWindowModel mainWindowModel, LootBoxesModel lootBoxesModel, IMainWindowModelUpdatedAction mainWindowModelUpdatedAction, 
            ILootBoxesModelUpdatedAction lootBoxesModelUpdatedAction, IOpenChestOpeningWindowAction openChestOpeningWindowAction, IAccountService accountService)
        {
            _loaderWindow = loaderWindow;
            _leagueUpWindow = leagueUpWindow;
            _currentLeagueModel = currentLeagueModel;
            _mainWindowModel = mainWindowModel;
            _lootBoxesModel = lootBoxesModel;
            _mainWindowModelUpdatedAction = mainWindowModelUpdatedAction;
            _lootBoxesModelUpdatedAction = lootBoxesModelUpdatedAction;
            _openChestOpeningWindowAction = openChestOpeningWindowAction;
            _accountService = accountService;
        }

        public void Execute(CloseLeagueUpWindowParameters parameters)
        {
            // The league-up window is hidden before the loader appears. IsLeagueChanged is cleared
            // before the server answers, so it stays false even when the acknowledgement fails.
            _leagueUpWindow.Hide();
            _loaderWindow.Show();
            _currentLeagueModel.IsLeagueChanged = false;
            _mainWindowModelUpdatedAction.Dispatch(_mainWindowModel);
            // Requires the main window model's Character to have an Id, because .Value is read
            // before the request is made.
            _accountService.AcknowledgeRankChanges(_mainWindowModel.Character.Id.Value,
                sessionModel =>
                {
                    _loaderWindow.Hide();
                    _lootBoxesModel.DailyGames = sessionModel.DailyGames;
                    _lootBoxesModel.Lootboxes = sessionModel.Lootboxes;
                    _lootBoxesModelUpdatedAction.Dispatch(_lootBoxesModel);
                    // A null ChestToOpen ends the flow after the loot box refresh. Otherwise the
                    // chest window opens with the caller's view, and only after the loot box model
                    // has been updated and dispatched.
                    var chestToOpen = parameters.ChestToOpen;
                    if (chestToOpen != null)
                    {
                        _openChestOpeningWindowAction.Dispatch(new OpenChestOpeningWindowParameters{View = parameters.View, ChestToOpen = chestToOpen});
                    }
                },
                () =>
                {
                    _loaderWindow.Hide();
                });
        }
    }
}
