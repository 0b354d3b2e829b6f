// Stand-in for Zenject's old signal handlers: one bound reaction to a signal type, made in the
// container where BindSignal was called; the handler object is got on the first firing.
using System;

namespace Zenject
{
    internal sealed class SignalHandler
    {
        private readonly DiContainer _container;
        private readonly Type _handlerType;
        private readonly Action<object, object> _invoke;
        private object _single;

        public SignalHandler(DiContainer container, Type handlerType, Action<object, object> invoke)
        {
            _container = container;
            _handlerType = handlerType;
            _invoke = invoke;
        }

        internal bool IsSingle { get; set; }

        public void Invoke(object arg)
        {
            _invoke(GetHandlerObject(), arg);
        }

        private object GetHandlerObject()
        {
            if (_handlerType == null)
            {
                return null;
            }
            if (!IsSingle)
            {
                return _container.Instantiate(_handlerType);
            }
            if (_single == null)
            {
                // A handler bound elsewhere (a view model, a service) is that same instance;
                // otherwise it is the container's single instance of the type.
                _single = _container.HasBinding(_handlerType)
                    ? _container.Resolve(_handlerType)
                    : _container.GetOrCreateSingle(_handlerType);
            }
            return _single;
        }
    }
}
