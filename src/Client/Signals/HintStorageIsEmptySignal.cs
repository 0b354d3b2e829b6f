/*
 * Payload-free signal for the hint-storage-is-empty event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class HintStorageIsEmptySignal : Signal, IHintStorageIsEmptyEvent, IHintStorageIsEmptyAction
	{
	}
}
