using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches TryCreateCharacterSignal.
    /// </summary>
    public interface ITryCreateCharacterAction : IAction<string>
    {
    }
}
