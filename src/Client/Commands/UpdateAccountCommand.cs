/*
 * Refreshes daily-match and loot box progress from the account service. Execute requests the
 * account; on success the session's DailyGames and Lootboxes are assigned to both LootBoxesModel
 * and DailyMatchesWindowModel, an update is dispatched for each, and the daily reset service is
 * given the session's reset time. On failure the reset service is given a time one minute from
 * now.
 */
using System;
using Aftermath.Client.Models;
using Aftermath.Client.Services;
using Aftermath.Client.Signals.ViewUpdateSignals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands
{
    public sealed class UpdateAccountCommand : ICommand
    {
        private readonly IAccountService _accountService;
        private readonly DailyMatchesProgressResetService _dailyMatchesProgressResetService;
        private readonly LootBoxesModel _lootBoxesModel;
        private readonly DailyMatchesWindowModel _dailyMatchesWindowModel;
        private readonly ILootBoxesModelUpdatedAction _lootBoxesModelUpdatedAction;
        private readonly IDailyMatchesWindowModelUpdatedAction _dailyMatchesWindowModelUpdatedAction;

        public UpdateAccountCommand(IAccountService accountService, DailyMatchesProgressResetService dailyMatchesProgressResetService, LootBoxesModel lootBoxesModel, DailyMatchesWindowModel dailyMatchesWindowModel, ILootBoxesModelUpdatedAction lootBoxesModelUpdatedAction, IDailyMatchesWindowModelUpdatedAction dailyMatchesWindowModelUpdatedAction)
        {
            _accountService = accountService;
            _dailyMatchesProgressResetService = dailyMatchesProgressResetService;
            _lootBoxesModel = lootBoxesModel;
            _dailyMatchesWindowModel = dailyMatchesWindowModel;
            _lootBoxesModelUpdatedAction = lootBoxesModelUpdatedAction;
            _dailyMatchesWindowModelUpdatedAction = dailyMatchesWindowModelUpdatedAction;
        }

        private void SetResetTime(DateTime dateTime)
        {
            _dailyMatchesProgressResetService.SetTime(dateTime);
        }

        private void OnGetAccountSuccess(SessionModel sessionModel)
        {
            // Chained assignment gives both models the same DailyGames object, so the two windows
            // read one shared instance.
            _lootBoxesModel.DailyGames = _dailyMatchesWindowModel.DailyGames = sessionModel.DailyGames;
            _lootBoxesModel.Lootboxes = _dailyMatchesWindowModel.Lootboxes = sessionModel.Lootboxes;
            _lootBoxesModelUpdatedAction.Dispatch(_lootBoxesModel);
            _dailyMatchesWindowModelUpdatedAction.Dispatch(_dailyMatchesWindowModel);
            // The reset time is set after both dispatches, so listeners see the new data before
            // the reset service is changed.
            SetResetTime(sessionModel.DailyGames.ResetTime);
        }

        private void OnGetAccountFailure()
        {
            // Local time plus one minute: a failure at 12:00 sets the reset time to 12:01.
            SetResetTime(DateTime.Now + TimeSpan.FromMinutes(1));
        }

        #region ICommand Implementation

        public void Execute()
        {
            _accountService.GetAccount(OnGetAccountSuccess, OnGetAccountFailure);
        }
        #endregion
    }
}
