using System.Collections.Generic;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Dispatches InvalidPlayerNameSignal.
    /// </summary>
    public interface IInvalidPlayerNameAction : IAction<ICollection<string>>
    {
    }
}
