/*
 * Replaces the given view with the daily matches window. It copies the daily games and lootboxes
 * from the session into the shared window model and dispatches that model before showing the
 * window.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using Presentation.ViewModels.Windows;
    using Client.Models;
    using Client.Signals.ViewUpdateSignals;
    using Core.Presentation;
    using Client.Models.Extensions;

    public sealed class OpenDailyMatchesWindowCommand : ICommand<IView>
    {
        private readonly SessionModel _sessionModel;

        private readonly DailyMatchesWindowModel _dailyMatchesWindowModel;
        private readonly IDailyMatchesWindowModelUpdatedAction _dailyMatchesWindowModelUpdatedAction;
        private readonly IView _dailyMatchesWindow;

        public OpenDailyMatchesWindowCommand(
            SessionModel sesionModel,
            DailyMatchesWindowModel dailyMatchesWindowModel,
            IDailyMatchesWindowModelUpdatedAction dailyMatchesWindowModelUpdatedAction,
            DailyMatchesWindow dailyMatchesWindow)
        {
            _sessionModel = sesionModel;

            _dailyMatchesWindowModel = dailyMatchesWindowModel;
            _dailyMatchesWindowModelUpdatedAction = dailyMatchesWindowModelUpdatedAction;
            _dailyMatchesWindow = dailyMatchesWindow;
        }

        public void Execute(IView view)
        {
            // The view is dereferenced without a null check, so callers have to pass the view
            // being left.
            view.Hide();

            _dailyMatchesWindowModel.DailyGames = _sessionModel.DailyGames;
            _dailyMatchesWindowModel.Lootboxes = _sessionModel.Lootboxes;

            _dailyMatchesWindowModelUpdatedAction.Dispatch(_dailyMatchesWindowModel);
            _dailyMatchesWindow.Show();
        }
    }
}
