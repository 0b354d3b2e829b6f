/*
 * Flushes the batched inventory items and asks the repository to clear their new flag for the
 * given character, reporting back through the callbacks in the parameters. The batching service
 * passes its collected items to a callback, and their Id values become the string array sent to
 * the repository.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using Client.Signals;
    using Client.Services;
    using Aftermath.Client.Core.Utilities;
    using Services.Repositories;
    using System.Linq;

    public sealed class MarkViewedInventoryItemsCommand : ICommand<MarkViewedInventoryItemsParameters>
    {
        private readonly InventoryItemsBatchingService _inventoryItemsBatchingService;
        private readonly IInventoryRepository _inventoryRepository;

        public MarkViewedInventoryItemsCommand(
            InventoryItemsBatchingService inventoryItemsBatchingService,
            IInventoryRepository inventoryRepository)
        {
            _inventoryItemsBatchingService = inventoryItemsBatchingService;
            _inventoryRepository = inventoryRepository;
        }

        /// <summary>
        /// With no ids the repository call is skipped and success is reported at once, so an empty
        /// flush still completes the caller's flow. The repository response itself is dropped; only
        /// success or failure reaches the caller.
        /// </summary>
        private void SetItemsNotNew(int characterId, string[] items, System.Action onSuccess, System.Action onFailure)
        {
            if (items.Any())
                _inventoryRepository.SetItemsNotNew(characterId, items, response => onSuccess.SafeInvoke(), onFailure);
            else
                onSuccess.SafeInvoke();
        }

        public void Execute(MarkViewedInventoryItemsParameters parameters)
        {
            _inventoryItemsBatchingService.Flush(items => 
            {
                SetItemsNotNew(parameters.CharacterId, items.Select(i => i.Id.Value).ToArray(), parameters.OnSuccess, parameters.OnFailure);
            });
        }
    }
}
