using Aftermath.Client.Core.Presentation;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches SignedInSignal.
    /// </summary>
    public interface ISignedInAction : IAction<IView>
    {
    }
}
