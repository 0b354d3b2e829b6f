using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches UnassignedCharacterSignal.
    /// </summary>
    public interface IUnassignedCharacterAction : IAction<IView>
    {
    }
}
