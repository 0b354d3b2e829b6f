/*
 * Declares OpenChestOpeningWindowParameters, an IView plus a ChestToOpen string, and the signal
 * that carries it as event and action.
 */
using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
	public class OpenChestOpeningWindowParameters
	{
		public IView View;
		public string ChestToOpen;
	}

	public sealed class OpenChestOpeningWindowSignal : Signal<OpenChestOpeningWindowParameters>, IOpenChestOpeningWindowEvent, IOpenChestOpeningWindowAction
	{
		
	}
}
