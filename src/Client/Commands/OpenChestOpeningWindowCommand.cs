/*
 * Replaces the given view with the chest opening window, filling the shared window model from the
 * session, dispatching it and then showing the window. The chest to open is the requested one, or
 * the one GetBetterLootbox picks from the session's lootboxes when none is given.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using Presentation.ViewModels.Windows;
    using ClientConfigs;
    using Client.Models.Extensions;
    using Client.Models;
    using Client.Signals;
    using Client.Signals.ViewUpdateSignals;
    using Core.Presentation;
    
    public sealed class OpenChestOpeningWindowCommand : ICommand<OpenChestOpeningWindowParameters>
    {
        private readonly LootboxesConfig _lootboxesConfig;
        private readonly SessionModel _sessionModel;

        private readonly ChestOpeningWindowModel _chestOpeningWindowModel;
        private readonly IChestOpeningWindowModelUpdatedAction _chestOpeningWindowModelUpdatedAction;
        private readonly IView _chestOpeningWindow;

        public OpenChestOpeningWindowCommand(
            LootboxesConfig lootboxesConfig,
            SessionModel sessionModel, 
            ChestOpeningWindowModel chestOpeningWindowModel, 
            IChestOpeningWindowModelUpdatedAction chestOpeningWindowModelUpdatedAction, 
            ChestOpeningWindow chestOpeningWindow)
        {
            _lootboxesConfig = lootboxesConfig;
            _sessionModel = sessionModel;
            _chestOpeningWindowModel = chestOpeningWindowModel;
            _chestOpeningWindowModelUpdatedAction = chestOpeningWindowModelUpdatedAction;
            _chestOpeningWindow = chestOpeningWindow;
        }

        public void Execute(OpenChestOpeningWindowParameters parameters)
        {
            parameters.View.Hide();

            // A null ChestToOpen means no particular chest was requested, so the choice falls to
            // GetBetterLootbox with the lootbox config.
            var lootboxId = parameters.ChestToOpen ?? _sessionModel.Lootboxes.GetBetterLootbox(_lootboxesConfig);

            _chestOpeningWindowModel.Lootboxes = _sessionModel.Lootboxes;
            _chestOpeningWindowModel.ChestToOpen = lootboxId;
            _chestOpeningWindowModel.ChestToShow = lootboxId;
            // Both chest fields point at the same box and Drop is cleared, so a drop left over
            // from an earlier opening is not shown again. OpenChestCommand later moves these two
            // fields apart.
            _chestOpeningWindowModel.Drop = null;
            _chestOpeningWindowModel.Character = _sessionModel.Character;

            _chestOpeningWindowModelUpdatedAction.Dispatch(_chestOpeningWindowModel);
            _chestOpeningWindow.Show();
        }
    }
}
