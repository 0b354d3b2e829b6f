/*
 * Declares a payload-free level-loaded signal under both its event and action interfaces.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.ApplicationSignals
{
	public sealed class LevelLoadedSignal : Signal, ILevelLoadedEvent, ILevelLoadedAction
	{
	}
}
