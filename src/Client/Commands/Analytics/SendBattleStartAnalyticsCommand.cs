/*
 * Sends the battle-start analytics event for a game. It requests the current character's
 * inventory, and when that arrives it fills the battle-start data from the character, game id,
 * equippable items and tutorial config, then tracks it. If the inventory request fails, nothing is
 * sent.
 */
using Aftermath.Client.Analytics;
using Aftermath.Client.Analytics.Helpers;
using Aftermath.Client.Models;
using Aftermath.Client.Services.Repositories;
using Aftermath.ClientConfigs;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Analytics
{
    public class SendBattleStartAnalyticsCommand : ICommand<string>
    {
        private readonly SessionModel _sessionModel;
        /// <summary>
        /// Holds the game id between Execute and the inventory callback, which reads whatever value
        /// the field has when it runs.
        /// </summary>
        private string _gameId;
        private readonly IInventoryRepository _inventoryRepository;
        private readonly IBattleStartDataFiller _battleStartDataFiller;
        private readonly TutorialConfig _tutorialConfig;
        private readonly IClientAnalytics _clientAnalytics;

        public SendBattleStartAnalyticsCommand(
            IInventoryRepository repository,
            IBattleStartDataFiller battleStartDataFiller,
            TutorialConfig tutorialConfig, 
            SessionModel sessionModel,
            IClientAnalytics clientAnalytics
            )
        {
            _sessionModel = sessionModel;
            _inventoryRepository = repository;
            _tutorialConfig = tutorialConfig;
            _battleStartDataFiller = battleStartDataFiller;
            _clientAnalytics = clientAnalytics;
        }

        public void Execute(string gameId)
        {
            _gameId = gameId;
            _inventoryRepository.GetInventory(_sessionModel.Character.Id.Value, OnItemGetSucces, OnItemGetFailure);
        }

        private void OnItemGetSucces(GetEquippableItemsResponse response)
        {
            // The context must be set before GetData so the filler builds data for this game and
            // inventory.
            _battleStartDataFiller.SetContext(new BattleStartDataContext
            {
                Character = _sessionModel.Character,
                GameId = _gameId,
                InventoryItems = response.EquippableItems,
                TutorialConfig = _tutorialConfig
            });
            _clientAnalytics.TrackBattleStart(_battleStartDataFiller.GetData());
        }

        private void OnItemGetFailure()
        {
        }
    }
}
