/*
 * Declares MarkViewedInventoryItemsParameters, a character id with OnSuccess and OnFailure
 * callback fields, and the signal that carries it as action and event.
 */
using System;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class MarkViewedInventoryItemsParameters
	{
		public int CharacterId;
		public Action OnSuccess;
		public Action OnFailure;
	}

	public sealed class MarkViewedInventoryItemsSignal : Signal<MarkViewedInventoryItemsParameters>,
		IMarkViewedInventoryItemsAction, IMarkViewedInventoryItemsEvent
	{
	}
}
