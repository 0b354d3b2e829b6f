// Stand-in for Zenject's old SignalHandlerBinder<TParam> (signals with a parameter): To(...) adds
// a handler that receives the fired value.
using System;

namespace Zenject
{
    public class SignalHandlerBinder<TParam>
    {
        private readonly DiContainer _container;
        private readonly Type _signalType;

        internal SignalHandlerBinder(DiContainer container, Type signalType)
        {
            _container = container;
            _signalType = signalType;
        }

        public void To(Action<TParam> method)
        {
            _container.AddSignalHandler(_signalType, new SignalHandler(_container, null, (h, arg) => method((TParam) arg)));
        }

        public SignalFromBinder<THandler> To<THandler>(Func<THandler, Action<TParam>> methodGetter)
        {
            return Add<THandler>((h, arg) => methodGetter((THandler) h)((TParam) arg));
        }

        public SignalFromBinder<THandler> To<THandler>(Action<THandler, TParam> method)
        {
            return Add<THandler>((h, arg) => method((THandler) h, (TParam) arg));
        }

        private SignalFromBinder<THandler> Add<THandler>(Action<object, object> invoke)
        {
            var handler = new SignalHandler(_container, typeof(THandler), invoke);
            _container.AddSignalHandler(_signalType, handler);
            return new SignalFromBinder<THandler>(handler);
        }
    }
}
