using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches TryChangeCharacterSignal.
    /// </summary>
    public interface ITryChangeCharacterAction : IAction<Character>
    {
    }
}
