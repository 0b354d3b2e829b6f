// Stand-in for Zenject's memory pool binder: the pool's initial size and how new items are made.
using System;

namespace Zenject
{
    public class MemoryPoolBinder<TItem>
    {
        private Func<DiContainer, TItem> _method;

        internal int InitialSize { get; private set; }

        public MemoryPoolBinder<TItem> WithInitialSize(int size)
        {
            InitialSize = size;
            return this;
        }

        public MemoryPoolBinder<TItem> FromMethod(Func<DiContainer, TItem> method)
        {
            _method = method;
            return this;
        }

        internal Func<TItem> CreatorFor(DiContainer container)
        {
            var method = _method;
            if (method != null)
            {
                return () => method(container);
            }
            return () => container.Instantiate<TItem>();
        }
    }
}
