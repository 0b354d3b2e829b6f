/*
 * Stores components keyed by uint id in two parallel arrays kept sorted by id, so lookup, insert
 * and delete work by binary search and shifting. Components come from and return to a shared Pool,
 * and Insert resets each new one. The key/value, id and component enumerators are pooled too and
 * go back to their pools on Dispose, which foreach calls. DestructiveResize, CopyIds and
 * SetAtIndex write ids in bulk, and the caller must leave them ascending for later searches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.ECS
{
    public sealed class Table<TCmp> : IEnumerable<KeyValuePair<uint, TCmp>>, ITable
        where TCmp : IComponent, new()
    {
        /// <summary>
        /// Reusable views that enumerate only ids or only components.
        /// </summary>
        public readonly IdEnumerable ComponentIds;
        public readonly ComponentEnumerable ComponentValues;

        /// <summary>
        /// Sorted ascending; only the first Count slots are live, and _data[i] is the component for
        /// _ids[i].
        /// </summary>
        private uint[] _ids;
        private TCmp[] _data;

        private readonly Pool<TCmp> _pool;
        private readonly Pool<EnumeratorKeyVal> _kvEnumeratorPool;
        private readonly Pool<EnumeratorId> _idEnumeratorPool;
        private readonly Pool<EnumeratorComponent> _componentEnumeratorPool;

        public Table(Pool<TCmp> pool, 
            Pool<EnumeratorKeyVal> kvEnumeratorPool, 
            Pool<EnumeratorId> idEnumeratorPool, 
            Pool<EnumeratorComponent> componentEnumeratorPool)
        {
            _pool = pool;
            _kvEnumeratorPool = kvEnumeratorPool;
            _idEnumeratorPool = idEnumeratorPool;
            _componentEnumeratorPool = componentEnumeratorPool;
            ComponentIds = new IdEnumerable(this);
            ComponentValues = new ComponentEnumerable(this);
            Count = 0;
            // Starts with room for 16 entries.
            _ids = new uint[16];
            _data = new TCmp[_ids.Length];
        }

        public int Count { get; private set; }

        IEnumerator IEnumerable.GetEnumerator()
        {
            var enumerator = _kvEnumeratorPool.Get();
            enumerator.Reuse(this);
            return enumerator;
        }

        public IEnumerator<KeyValuePair<uint, TCmp>> GetEnumerator()
        {
            var enumerator = _kvEnumeratorPool.Get();
            enumerator.Reuse(this);
            return enumerator;
        }

        public TCmp Insert(uint id)
        {
            // An existing id returns its current component unchanged; otherwise the complement of
            // the search result is the insertion point and later entries shift right one slot.
            // With ids 3, 7 and 9, inserting 5 gives idx 1, moves 7 and 9 into slots 2 and 3, and
            // writes 5 into slot 1.
            var idx = _ids.BinarySearch(Count, id);
            if (idx >= 0)
            {
                return _data[idx];
            }
            
            idx = ~idx;
            // When full, both arrays grow by 16 and the copy leaves the gap at idx in the same
            // pass. Byte counts are times 4 because BlockCopy counts bytes and a uint is 4 bytes.
            if (Count == _ids.Length)
            {
                var ids = _ids;
                var data = _data;
                _ids = new uint[Count + 16];
                _data = new TCmp[Count + 16];

                Buffer.BlockCopy(ids, 0, _ids, 0, idx * 4);
                Buffer.BlockCopy(ids, idx * 4, _ids, (idx + 1) * 4, (Count - idx) * 4);

                Array.Copy(data, _data, idx);
                Array.Copy(data, idx, _data, idx + 1, Count - idx);
            }
            else
            {
                Buffer.BlockCopy(_ids, idx * 4, _ids, (idx + 1) * 4, (Count - idx) * 4);
                Array.Copy(_data, idx, _data, idx + 1, Count - idx);
            }
            // New components come from the pool and are reset before use.
            var newValue = _pool.Get();

            newValue.Reset();
            _ids[idx] = id;
            _data[idx] = newValue;
            Count++;
            return newValue;
        }

        /// <summary>
        /// Absent ids do nothing; otherwise the component goes back to the pool and the later
        /// entries shift left one slot.
        /// </summary>
        public void Delete(uint id)
        {
            int idx = _ids.BinarySearch(Count, id);
            if (idx >= 0)
            {
                var value = _data[idx];
                _pool.Release(value);
                
                Buffer.BlockCopy(_ids, (idx + 1) * 4, _ids, idx * 4, (Count - idx - 1) * 4);
                Array.Copy(_data, idx + 1, _data, idx, Count - idx - 1);
                Count--;
            }
        }
        
        /// <summary>
        /// Removes each entry the predicate picks, releasing its component, and packs the rest
        /// toward the front in one pass while keeping their order. Ids 1, 2, 3 and 4 with a
        /// predicate for even ids leave 1 and 3 and a Count of 2.
        /// </summary>
        public void Delete(Func<uint, bool> delete)
        {
            var cnt = 0;
            var newPos = 0;
            while (true)
            {
                // Releases a run of deleted entries, then copies the next kept entry down to
                // newPos.
                for (; cnt < Count && delete(_ids[cnt]); cnt++)
                {
                    _pool.Release(_data[cnt]);
                }

                if (cnt >= Count)
                {
                    break;
                }

                _ids[newPos] = _ids[cnt];
                _data[newPos] = _data[cnt];

                cnt++;
                newPos++;
            }

            Count = newPos;
        }
        
        /// <summary>
        /// Same packing as the overload above, but the predicate also sees the component.
        /// </summary>
        public void Delete(Func<uint, TCmp, bool> delete)
        {
            var cnt = 0;
            var newPos = 0;
            while (cnt < Count)
            {
                for (; cnt < Count && delete(_ids[cnt], _data[cnt]); cnt++)
                {
                    _pool.Release(_data[cnt]);
                }

                if (cnt >= Count)
                {
                    break;
                }

                _ids[newPos] = _ids[cnt];
                _data[newPos] = _data[cnt];

                cnt++;
                newPos++;
            }

            Count = newPos;
        }

        /// <summary>
        /// Returns every live component to the pool and empties the table; the arrays keep their
        /// size.
        /// </summary>
        public void Clear()
        {
            for (int i = 0; i < Count; i++)
            {
                _pool.Release(_data[i]);
            }

            Count = 0;
        }

        /// <summary>
        /// Gives this table the same Count and ids as t2; the components stay this table's own
        /// pooled ones, not t2's.
        /// </summary>
        public void CopyIds(Table<TCmp> t2)
        {
            DestructiveResize(t2.Count);
            Buffer.BlockCopy(t2._ids, 0, _ids, 0, Count * 4);
        }

        /// <summary>
        /// Returns default(TCmp) when the id is absent.
        /// </summary>
        public TCmp this[uint id]
        {
            get
            {
                var idx = _ids.BinarySearch(Count, id);
                return idx >= 0 ? _data[idx] : default(TCmp);
            }
        }

        /// <summary>
        /// Sets Count to size, taking components from the pool for new slots and releasing those
        /// past size. When the arrays grow, components are copied over but the id array is new, so
        /// ids must be written afterwards, as CopyIds does.
        /// </summary>
        public void DestructiveResize(int size)
        {
            if (_ids.Length < size)
            {
                var data = _data;
                _ids = new uint[size];
                _data = new TCmp[size];
                Array.Copy(data, _data, Count);
            }
            if (Count < size)
            {
                for (var i = Count; i < size; i++)
                {
                    _data[i] = _pool.Get();
                }
            }
            else
            {
                for (var i = size; i < Count; i++)
                {
                    _pool.Release(_data[i]);
                }
            }

            Count = size;
        }

        /// <summary>
        /// Writes the id into a slot with no search or shifting and returns the component already
        /// there.
        /// </summary>
        public TCmp SetAtIndex(int idx, uint id)
        {
            _ids[idx] = id;
            return _data[idx];
        }

        public abstract class AbstractEnumerator
        {
            protected int Index;
            protected Table<TCmp> Table;
            public abstract void Dispose();

            /// <summary>
            /// Index starts at -1, so the first call moves to 0; it returns false once Index
            /// reaches Count - 1, and an empty table yields nothing.
            /// </summary>
            public bool MoveNext()
            {
                if (Index < Table.Count - 1)
                {
                    Index++;
                    return true;
                }
                return false;
            }

            public void Reset()
            {
                Index = -1;
            }

            /// <summary>
            /// Binds a pooled enumerator to a table and rewinds it.
            /// </summary>
            public void Reuse(Table<TCmp> table)
            {
                Index = -1;
                Table = table;
            }
        }

        public sealed class EnumeratorKeyVal : AbstractEnumerator, IEnumerator<KeyValuePair<uint, TCmp>>
        {
            object IEnumerator.Current => Current;
            public KeyValuePair<uint, TCmp> Current => new KeyValuePair<uint, TCmp>(Table._ids[Index],
                Table._data[Index]);
            /// <summary>
            /// Returns this enumerator to the table's pool, so it must not be used after Dispose.
            /// </summary>
            public override void Dispose()
            {
                Table._kvEnumeratorPool.Release(this);
            }
            bool IEnumerator.MoveNext()
            {
                return MoveNext();
            }
            void IEnumerator.Reset()
            {
                Reset();
            }
        }
        public sealed class EnumeratorId : AbstractEnumerator, IEnumerator<uint>
        {
            object IEnumerator.Current => Current;
            public uint Current => Table._ids[Index];
            public override void Dispose()
            {
                Table._idEnumeratorPool.Release(this);
            }
            bool IEnumerator.MoveNext()
            {
                return MoveNext();
            }
            void IEnumerator.Reset()
            {
                Reset();
            }
        }
        public sealed class IdEnumerable : IEnumerable<uint>
        {
            private readonly Table<TCmp> _table;

            internal IdEnumerable(Table<TCmp> table)
            {
                _table = table;
            }
            public IEnumerator<uint> GetEnumerator()
            {
                var enumerator = _table._idEnumeratorPool.Get();
                enumerator.Reuse(_table);
                return enumerator;
            }
            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
        
        public sealed class EnumeratorComponent : AbstractEnumerator, IEnumerator<TCmp>
        {
            object IEnumerator.Current => Current;
            public TCmp Current => Table._data[Index];
            public override void Dispose()
            {
                Table._componentEnumeratorPool.Release(this);
            }
            bool IEnumerator.MoveNext()
            {
                return MoveNext();
            }
            void IEnumerator.Reset()
            {
                Reset();
            }
        }
        public sealed class ComponentEnumerable : IEnumerable<TCmp>
        {
            private readonly Table<TCmp> _table;

            internal ComponentEnumerable(Table<TCmp> table)
            {
                _table = table;
            }
        
            public IEnumerator<TCmp> GetEnumerator()
            {
                var enumerator = _table._componentEnumeratorPool.Get();
                enumerator.Reuse(_table);
                return enumerator;
            }
            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
        }
    }
}
