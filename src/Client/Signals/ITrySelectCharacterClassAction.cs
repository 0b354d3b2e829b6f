using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches TrySelectCharacterClassSignal.
    /// </summary>
    public interface ITrySelectCharacterClassAction : IAction<string>
    {
    }
}
