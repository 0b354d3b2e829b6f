using Aftermath.IoC.Signals;

namespace Aftermath.Client.GamePlay.Signals
{
    /// <summary>
    /// Dispatches OpenDoYouWantExitMatchWindowSignal.
    /// </summary>
    public interface IOpenDoYouWantExitMatchWindowAction : IAction
    {
    }
}
