using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches PlayerNameConfirmationSignal.
    /// </summary>
    public interface IPlayerNameConfirmationAction : IAction<string>
    {
    }
}
