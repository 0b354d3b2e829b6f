/*
 * Wraps a List<T> and raises ListModified after each change made through its mutating members,
 * while reads raise nothing. The event carries no details, so a handler has to read the list again
 * to see what changed. While ListModifiedEventEnabled is false, changes raise nothing, and they
 * are not replayed when it is turned back on.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZENRIVAN.Common.Collections
{
    /// <summary>
    /// A list that raises ListModified after every change, unless ListModifiedEventEnabled is off.
    /// </summary>
    public class ObservableList<T> : IList<T>
    {
        private readonly List<T> _items = new List<T>();

        public ObservableList()
        {
            ListModifiedEventEnabled = true;
        }

        public event Action ListModified;

        public bool ListModifiedEventEnabled { get; set; }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
            set
            {
                // An out-of-range index makes the inner List throw before OnListModified, so a
                // failed change raises nothing.
                _items[index] = value;
                OnListModified();
            }
        }

        public void Add(T item)
        {
            _items.Add(item);
            OnListModified();
        }

        public void Insert(int index, T item)
        {
            _items.Insert(index, item);
            OnListModified();
        }

        public bool Remove(T item)
        {
            var removed = _items.Remove(item);
            // Raised only when an item was actually removed, whereas Clear raises even on an empty
            // list.
            if (removed)
                OnListModified();
            return removed;
        }

        public void RemoveAt(int index)
        {
            _items.RemoveAt(index);
            OnListModified();
        }

        public void Clear()
        {
            _items.Clear();
            OnListModified();
        }

        public void Sort(Comparison<T> comparison)
        {
            _items.Sort(comparison);
            OnListModified();
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public int IndexOf(T item)
        {
            return _items.IndexOf(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private void OnListModified()
        {
            if (!ListModifiedEventEnabled)
                return;

            // Copying the delegate first means a handler removed between the null check and the
            // call cannot leave a null to invoke.
            var handler = ListModified;
            if (handler != null)
                handler();
        }
    }
}
