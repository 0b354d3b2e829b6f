using System.Collections.Generic;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    /// <summary>
    /// Listens to InvalidPlayerNameSignal.
    /// </summary>
    public interface IInvalidPlayerNameEvent : IEvent<ICollection<string>>
    {
    }
}
