using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
	/// <summary>
	/// Signal for displaying window "do you want to leave match?"
	/// </summary>
	public class OpenDoYouWantExitMatchWindowSignal : Signal,
		IOpenDoYouWantExitMatchWindowEvent, IOpenDoYouWantExitMatchWindowAction
	{
	}
}
