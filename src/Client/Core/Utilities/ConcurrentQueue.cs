/*
 * A thread-safe queue that wraps a plain Queue and guards every operation with one private lock.
 * Dequeue throws InvalidOperationException when the queue is empty; TryDequeue returns false
 * instead.
 */
using System.Collections.Generic;

namespace Aftermath.Client.Core.Utilities
{
    public sealed class ConcurrentQueue<T>
    {
        private readonly Queue<T> _innerQueue = new Queue<T>();
        private readonly object _locker = new object();

        public void Enqueue(T item)
        {
            lock (_locker)
            {
                _innerQueue.Enqueue(item);
            }
        }

        public T Dequeue()
        {
            lock (_locker)
            {
                return _innerQueue.Dequeue();
            }
        }

        public bool TryDequeue(out T item)
        {
            lock (_locker)
            {
                // The count check and the dequeue share one lock, so no other thread can empty the
                // queue between them.
                if (_innerQueue.Count > 0)
                {
                    item = _innerQueue.Dequeue();
                    return true;
                }
            }

            // Reached only on an empty queue; the out value is the default of T.
            item = default(T);
            return false;
        }
    }
}
