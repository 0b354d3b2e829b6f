/*
 * Switches the leagues window to the leagues-list tab, filling LeaguesListModel with balance data
 * and with the current player taken from MyLeagueModel. No server request is made. The loader is
 * shown and hidden only around the synchronous balance data load.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Models.Leagues;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Presentation.ViewModels.Windows.Leagues;
using Aftermath.Client.Services.Leagues;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Leagues
{
    public sealed class OpenLeaguesListCommand : ICommand
    {
        private readonly LeaguesWindow _leaguesWindow;
        private readonly LeaguesWindowModel _leaguesWindowModel;
        private readonly LeaguesListModel _leaguesListModel;
        private readonly LeagueBalanceDataProvider _leagueBalanceDataProvider;
        private readonly MyLeagueModel _myLeagueModel;
        private readonly IView _loaderView;

        public OpenLeaguesListCommand(LeaguesWindow leaguesWindow,LeaguesWindowModel leaguesWindowModel ,LeaguesListModel leaguesListModel,LeagueBalanceDataProvider leagueBalanceDataProvider, MyLeagueModel myLeagueModel, LoaderWindow loaderView)
        {
            _leaguesWindow = leaguesWindow;
            _leaguesWindowModel = leaguesWindowModel;
            _leaguesListModel = leaguesListModel;
            _leagueBalanceDataProvider = leagueBalanceDataProvider;
            _myLeagueModel = myLeagueModel;
            _loaderView = loaderView;
        }

        public void Execute()
        {
            _loaderView.Show();
            var balanceData = _leagueBalanceDataProvider.LoadLeagueBalanceData();
            _loaderView.Hide();
            _leaguesWindowModel.IsMyLeagueActive = false;
            _leaguesWindowModel.IsGlobalLeagueActive = false;
            // Exactly one tab flag is set, as in the other open-tab commands, before the window
            // model is pushed to the window.
            _leaguesWindowModel.IsLeaguesListActive = true;
            _leaguesListModel.LeaguesBalanceData = balanceData;
            // Takes whatever the last successful my-league load stored. Before that load has run,
            // this is whatever MyLeagueModel held before.
            _leaguesListModel.CurrentPlayer = _myLeagueModel.CurrentPlayer;
            _leaguesWindow.UpdateModel(_leaguesWindowModel);
            _leaguesWindow.Show();
        }
    }
}
