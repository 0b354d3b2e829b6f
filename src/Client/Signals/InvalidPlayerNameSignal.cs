/*
 * Signal carrying a collection of strings for the invalid-player-name event and action.
 */
using System.Collections.Generic;
using Aftermath.IoC.Signals;

namespace Aftermath.Client.Signals
{
    public sealed class InvalidPlayerNameSignal : Signal<ICollection<string>>, IInvalidPlayerNameEvent, IInvalidPlayerNameAction{
    }
}
