/*
 * Signal carrying an Item through the confirm-scrapping event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class ConfirmInventoryItemScrappingSignal : Signal<Item>, IConfirmInventoryItemScrappingEvent,
		IConfirmInventoryItemScrappingAction
	{
	}
}
