// Stand-in for Zenject's old SignalHandlerBinder (signals without a parameter): To(...) adds a
// handler to the signal type in the binder's container.
using System;

namespace Zenject
{
    public class SignalHandlerBinder
    {
        private readonly DiContainer _container;
        private readonly Type _signalType;

        internal SignalHandlerBinder(DiContainer container, Type signalType)
        {
            _container = container;
            _signalType = signalType;
        }

        public void To(Action method)
        {
            _container.AddSignalHandler(_signalType, new SignalHandler(_container, null, (h, arg) => method()));
        }

        public SignalFromBinder<THandler> To<THandler>(Func<THandler, Action> methodGetter)
        {
            return Add<THandler>((h, arg) => methodGetter((THandler) h)());
        }

        public SignalFromBinder<THandler> To<THandler>(Action<THandler> method)
        {
            return Add<THandler>((h, arg) => method((THandler) h));
        }

        private SignalFromBinder<THandler> Add<THandler>(Action<object, object> invoke)
        {
            var handler = new SignalHandler(_container, typeof(THandler), invoke);
            _container.AddSignalHandler(_signalType, handler);
            return new SignalFromBinder<THandler>(handler);
        }
    }
}
