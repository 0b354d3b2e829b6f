/*
 * Signal carrying a Character for the level-up-acknowledged event and action.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.LevelUp
{
	public sealed class CharacterLevelUpAcknowledgedSignal : Signal<Character>, ICharacterLevelUpAcknowledgedEvent, ICharacterLevelUpAcknowledgedAction
	{
	}
}
