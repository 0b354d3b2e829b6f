/*
 * Asks the account service to open a lootbox for a character and updates the chest opening window
 * with the result. While the request runs, the loader is shown and the chest is made
 * non-interactive; either callback restores interactivity and hides the loader. On success the
 * shared window model receives the returned lootboxes and drop and is dispatched to the view.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using ClientConfigs;
    using Client.Services;
    using Client.Models.Extensions;
    using Client.Signals;
    using Core.Presentation;
    using Presentation.ViewModels.Windows;
    using Client.Models;
    using Client.Signals.ViewUpdateSignals;
    
    public sealed class OpenChestCommand : ICommand<TryOpenChestParameters>
    {
        private readonly LootboxesConfig _lootboxesConfig;

        private readonly IAccountService _accoutService;
        private readonly ChestOpeningWindow _chestOpeningWindow;
        private readonly IView _loaderWindow;

        private readonly IChestOpeningWindowModelUpdatedAction _chestOpeningWindowModelUpdatedAction;
        private readonly ChestOpeningWindowModel _chestOpeningWindowModel;

        public OpenChestCommand(
            LootboxesConfig lootboxesConfig,
            IAccountService accountService,
            ChestOpeningWindow chestOpeningWindow,
            LoaderWindow loaderWindow,
            IChestOpeningWindowModelUpdatedAction chestOpeningWindowModelUpdatedAction,
            ChestOpeningWindowModel chestOpeningWindowModel)
        {
            _lootboxesConfig = lootboxesConfig;
            _accoutService = accountService;
            _chestOpeningWindow = chestOpeningWindow;
            _loaderWindow = loaderWindow;
            _chestOpeningWindowModelUpdatedAction = chestOpeningWindowModelUpdatedAction;
            _chestOpeningWindowModel = chestOpeningWindowModel;
        }

        private void OnOpenChestSuccess(string lootboxId, SessionModel sessionModel, DropResult drop)
        {
            _loaderWindow.Hide();
            _chestOpeningWindow.SetChestInteractivity(true);

            // If the returned lootboxes no longer contain the box just opened, for example because
            // it was the last of its kind, the next box falls back to GetBetterLootbox over those
            // lootboxes.
            if (!sessionModel.Lootboxes.Lootboxes.ContainsKey(lootboxId))
                lootboxId = sessionModel.Lootboxes.GetBetterLootbox(_lootboxesConfig);

            _chestOpeningWindowModel.Lootboxes = sessionModel.Lootboxes;

            // The previous ChestToOpen becomes ChestToShow, so the view presents the chest that
            // was opened along with its drop, while ChestToOpen moves on to the box for the next
            // opening.
            _chestOpeningWindowModel.ChestToShow = _chestOpeningWindowModel.ChestToOpen;
            _chestOpeningWindowModel.ChestToOpen = lootboxId;
            _chestOpeningWindowModel.Drop = drop;
            
            _chestOpeningWindowModelUpdatedAction.Dispatch(_chestOpeningWindowModel);
        }

        private void OnOpenChestFailure()
        {
            _chestOpeningWindow.SetChestInteractivity(true);
            _loaderWindow.Hide();
        }

        public void Execute(TryOpenChestParameters parameters)
        {
            _loaderWindow.Show();
            // Chest interactivity stays off until one of the two callbacks turns it back on.
            _chestOpeningWindow.SetChestInteractivity(false);
            _accoutService.OpenLootBox(parameters.CharacterId, parameters.LootBoxId,
                (sessionModel, drop) =>
                {
                    OnOpenChestSuccess(parameters.LootBoxId, sessionModel, drop);
                },
                OnOpenChestFailure);
        }
    }
}
