/*
 * Reuses objects through a stack prefilled with size instances, 300 by default. Get falls back to
 * new when the stack is empty, and Release pushes objects back as they are, without resetting them
 * or checking for repeats.
 */
using System.Collections.Generic;

namespace Aftermath.Common
{
    public sealed class Pool<T> where T : new()
    {
        private readonly Stack<T> _free;

        public Pool(int size = 300)
        {
            _free = new Stack<T>(size);
            for (var i = 0; i < size; ++i)
                _free.Push(new T());
        }

        public T Get()
        {
            if (_free.Count == 0) return new T();
            var result = _free.Pop();
            return result;
        }

        public void Release(T p)
        {
            _free.Push(p);
        }
    }
}
