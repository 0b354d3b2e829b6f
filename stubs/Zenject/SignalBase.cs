// Stand-in for the shared part of Zenject's old signals: the declaring container, whose handlers
// (and its live child containers' handlers) hear each Fire; keyed by the concrete signal type.
using System.Collections.Generic;

namespace Zenject
{
    public abstract class SignalBase
    {
        internal DiContainer Container;

        internal void FireHandlers(object arg)
        {
            if (Container == null)
            {
                return;
            }
            var handlers = new List<SignalHandler>();
            Container.CollectSignalHandlers(GetType(), handlers);
            foreach (var handler in handlers)
            {
                handler.Invoke(arg);
            }
        }
    }
}
