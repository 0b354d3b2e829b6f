using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches ChangeCharacterSignal.
    /// </summary>
    public interface IChangeCharacterAction : IAction<IView>
    {
    }
}
