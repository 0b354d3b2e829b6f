// Stand-in for Zenject's kernel: after a context installs, it resolves the NonLazy bindings, makes
// the container's tickables, initializables and disposables, initializes, ticks and disposes them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zenject
{
    internal sealed class ContextKernel
    {
        private readonly DiContainer _container;
        private TickableManager _tickableManager;
        private List<IDisposable> _disposables;
        private bool _disposed;

        public ContextKernel(DiContainer container)
        {
            _container = container;
            container.Bind<TickableManager>().FromMethod(context => new TickableManager(
                Local<ITickable>(), Local<ILateTickable>(), Local<IFixedTickable>())).AsSingle();
        }

        private List<T> Local<T>()
        {
            return _container.ResolveAllLocal(typeof(T)).Cast<T>().ToList();
        }

        public void Start()
        {
            _container.ResolveNonLazy();
            _tickableManager = _container.Resolve<TickableManager>();
            _disposables = Local<IDisposable>();
            // Initializables run in the order the container resolves them; Zenject sorts them by
            // their bound execution order first.
            foreach (var initializable in Local<IInitializable>())
            {
                initializable.Initialize();
            }
        }

        public void Tick()
        {
            if (_tickableManager != null && !_disposed) _tickableManager.Tick();
        }

        public void LateTick()
        {
            if (_tickableManager != null && !_disposed) _tickableManager.LateTick();
        }

        public void FixedTick()
        {
            if (_tickableManager != null && !_disposed) _tickableManager.FixedTick();
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
            if (_disposables != null)
            {
                foreach (var disposable in Enumerable.Reverse(_disposables).Distinct())
                {
                    disposable.Dispose();
                }
            }
            _container.Detach();
        }
    }
}
