/*
 * Signal carrying CharacterParameters, a holder for one CharacterAnimationContext, through the
 * character-state-invalidated event and action interfaces.
 */
using Aftermath.Client.GamePlay.Views;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class CharacterParameters
	{
		public CharacterAnimationContext CharacterAnimationContext;
	}

	public sealed class CharacterStateInvalidatedSignal : Signal<CharacterParameters>, ICharacterStateInvalidatedEvent, ICharacterStateInvalidatedAction
	{
		
	}
}
