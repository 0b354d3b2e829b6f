// Stand-in for Zenject's MonoMemoryPool<T>: pooled components are inactive while in the pool and
// active while spawned.
using UnityEngine;

namespace Zenject
{
    public class MonoMemoryPool<TValue> : MemoryPool<TValue> where TValue : Component
    {
        protected override void OnCreated(TValue item)
        {
            item.gameObject.SetActive(false);
        }

        protected override void OnSpawned(TValue item)
        {
            item.gameObject.SetActive(true);
        }

        protected override void OnDespawned(TValue item)
        {
            item.gameObject.SetActive(false);
        }
    }
}
