/*
 * Adapts Zenject signals to the IEvent and IAction interfaces, with or without one argument:
 * adding and removing a listener map to Listen and Unlisten, and dispatching maps to Fire.
 */
namespace Aftermath.IoC.Signals
{
    public class Signal: Zenject.Signal<Signal>, IEvent, IAction
    {
        void IEvent.AddListener(System.Action handler) => Listen(handler);
        void IEvent.RemoveListener(System.Action handler) => Unlisten(handler);

        void IAction.Dispatch() => Fire();
    }


    public class Signal<TArg>: Zenject.Signal<TArg, Signal<TArg>>, IEvent<TArg>, IAction<TArg>
    {
        void IEvent<TArg>.AddListener(System.Action<TArg> handler) => Listen(handler);
        void IEvent<TArg>.RemoveListener(System.Action<TArg> handler) => Unlisten(handler);

        void IAction<TArg>.Dispatch(TArg arg) => Fire(arg);
    }
}
