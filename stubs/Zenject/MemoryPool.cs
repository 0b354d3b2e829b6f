// Stand-in for Zenject's MemoryPool<T>: reuses despawned items, making new ones only when none is
// free; OnCreated/OnSpawned/OnDespawned let subclasses reset items.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public class MemoryPool<TValue>
    {
        private readonly Stack<TValue> _inactive = new Stack<TValue>();
        private Func<TValue> _create;

        public int NumActive { get; private set; }

        public int NumInactive
        {
            get { return _inactive.Count; }
        }

        public int NumTotal
        {
            get { return NumActive + NumInactive; }
        }

        internal void Setup(Func<TValue> create, int initialSize)
        {
            _create = create;
            for (var i = 0; i < initialSize; i++)
            {
                _inactive.Push(CreateItem());
            }
        }

        private TValue CreateItem()
        {
            if (_create == null)
            {
                throw new ZenjectException("Memory pool '" + GetType() + "' was not bound with BindMemoryPool");
            }
            var item = _create();
            OnCreated(item);
            return item;
        }

        public TValue Spawn()
        {
            var item = _inactive.Count > 0 ? _inactive.Pop() : CreateItem();
            NumActive++;
            OnSpawned(item);
            return item;
        }

        public void Despawn(TValue item)
        {
            if (_inactive.Contains(item))
            {
                throw new ZenjectException("Tried to return an item to pool " + GetType() + " twice");
            }
            NumActive--;
            OnDespawned(item);
            _inactive.Push(item);
        }

        protected virtual void OnCreated(TValue item)
        {
        }

        protected virtual void OnSpawned(TValue item)
        {
        }

        protected virtual void OnDespawned(TValue item)
        {
        }
    }
}
