/*
 * Signal carrying a Character for the level-up-accepted event and action.
 */
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals.LevelUp
{
	public sealed class CharacterLevelUpAcceptedSignal : Signal<Character>, ICharacterLevelUpAcceptedEvent, ICharacterLevelUpAcceptedAction
	{
	}
}
