/*
 * Queues ids and deletes them from the assigned table only on Commit, in queue order, then empties
 * the queue for reuse. Assign must come before Commit; Table.Delete ignores ids it does not hold,
 * so a repeated id is harmless there.
 */
using System.Collections.Generic;

namespace Aftermath.Common.ECS
{
    public sealed class DeferredDeleter
    {
        private ITable _table;
        private readonly List<uint> _ids = new List<uint>();

        public DeferredDeleter()
        {
            
        }
        
        public void Assign(ITable table)
        {
            _table = table;
        }
        
        public void Delete(uint id)
        {
           _ids.Add(id);
        }

        public void Commit()
        {
            for (var i = 0; i < _ids.Count; i++)
            {
                _table.Delete(_ids[i]);
            }
            _ids.Clear();
        }
    }
}
