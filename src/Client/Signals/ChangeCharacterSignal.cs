/*
 * Signal carrying an IView, exposed as the character-change event and action.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public sealed class ChangeCharacterSignal : Signal<IView>, IChangeCharacterEvent, IChangeCharacterAction
	{
	}
}
