/*
 * Hands out DeferredDeleter objects bound to tables and commits them all at once. Deleters come
 * from a pool. Commit runs each active deleter, returns it to the pool and clears the active list,
 * so a deleter should not be used after Commit: the next GetDeleter may bind it to another table.
 */
using System.Collections.Generic;

namespace Aftermath.Common.ECS
{
    public sealed class DeferredTableOps
    {
        private readonly Stack<DeferredDeleter> _pool = new Stack<DeferredDeleter>();
        private readonly List<DeferredDeleter> _active = new List<DeferredDeleter>();

        public DeferredTableOps()
        {
            
        }
        
        public DeferredDeleter GetDeleter(ITable table)
        {
            var d = _pool.Count > 0 ? _pool.Pop() : new DeferredDeleter();
            d.Assign(table);
            _active.Add(d);
            return d;
        }

        public void Commit()
        {
            for (var i = 0; i < _active.Count; i++)
            {
                _active[i].Commit();
                _pool.Push(_active[i]);
            }
            _active.Clear();
        }
    }
}
