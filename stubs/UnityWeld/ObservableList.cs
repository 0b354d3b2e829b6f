// Stand-in for UnityWeld's UnityWeld.Binding.ObservableList<T>: a list that reports each change
// through INotifyCollectionChanged, so collection bindings can follow it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace UnityWeld.Binding
{
    public class ObservableList<T> : IList<T>, IList, INotifyCollectionChanged
    {
        private readonly List<T> _items = new List<T>();

        public ObservableList()
        {
        }

        public ObservableList(IEnumerable<T> items)
        {
            _items.AddRange(items);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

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
                var old = _items[index];
                _items[index] = value;
                Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, old, index));
            }
        }

        public void Add(T item)
        {
            Insert(_items.Count, item);
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        public void Insert(int index, T item)
        {
            _items.Insert(index, item);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        public bool Remove(T item)
        {
            var index = _items.IndexOf(item);
            if (index < 0)
            {
                return false;
            }
            RemoveAt(index);
            return true;
        }

        public void RemoveAt(int index)
        {
            var item = _items[index];
            _items.RemoveAt(index);
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        public void Clear()
        {
            _items.Clear();
            Raise(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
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

        public void ForEach(Action<T> action)
        {
            // A copy, so the action may change the list.
            foreach (var item in _items.ToArray())
            {
                action(item);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        private void Raise(NotifyCollectionChangedEventArgs args)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, args);
            }
        }

        // Non-generic IList, for bindings that only know the item type at run time.
        object IList.this[int index]
        {
            get { return this[index]; }
            set { this[index] = (T) value; }
        }

        bool IList.IsFixedSize
        {
            get { return false; }
        }

        bool ICollection.IsSynchronized
        {
            get { return false; }
        }

        object ICollection.SyncRoot
        {
            get { return this; }
        }

        int IList.Add(object value)
        {
            Add((T) value);
            return _items.Count - 1;
        }

        bool IList.Contains(object value)
        {
            return value is T && Contains((T) value);
        }

        int IList.IndexOf(object value)
        {
            return value is T ? IndexOf((T) value) : -1;
        }

        void IList.Insert(int index, object value)
        {
            Insert(index, (T) value);
        }

        void IList.Remove(object value)
        {
            if (value is T)
            {
                Remove((T) value);
            }
        }

        void ICollection.CopyTo(Array array, int index)
        {
            ((ICollection) _items).CopyTo(array, index);
        }
    }
}
