/*
 * Base ScriptableObject tables whose rows are serialized as an array. The keyed form finds rows by
 * a linear scan with Key.Equals, so the first row wins when keys repeat and each lookup costs
 * O(n). Fetch throws an ArgumentException that names the config type and the key. TryFetch returns
 * null instead. The unkeyed form only gives access by index.
 */
using System;
using Newtonsoft.Json.Utilities;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
    public abstract class Table<TRow, TKey> : ScriptableObject where TRow : Row<TKey>
    {
        [SerializeField]
        protected TRow[] _rows;

        protected TRow Fetch(TKey key)
        {
            var row = TryFetch(key);
            if (row != null) return row;

            throw new ArgumentException($"config ['{(GetType().Name)}']: key '{key}' not found");
        }

        /// <summary>
        /// Calls Equals on each row's key, so a row with a null reference-type key throws
        /// NullReferenceException before the rows after it are checked.
        /// </summary>
        protected TRow TryFetch(TKey key)
        {
            for (int i = 0; i < _rows.Length; i++)
            {
                if (_rows[i].Key.Equals(key))
                {
                    return _rows[i];
                }
            }

            return null;
        }

        protected int GetRowCount()
        {
            return _rows.Length;
        }

        protected int GetRowIndex(TKey key)
        {
            return CollectionUtils.IndexOf(_rows, row => row.Key.Equals(key));
        }

        /// <summary>
        /// Any index outside 0..GetRowCount()-1 throws IndexOutOfRangeException.
        /// </summary>
        protected TRow GetRow(int index)
        {
            return _rows[index];
        }
    }

    public abstract class Table<TRow> : ScriptableObject where TRow : Row
    {
        [SerializeField]
        private TRow[] _rows;

        protected int GetRowCount()
        {
            return _rows.Length;
        }

        protected TRow GetRow(int index)
        {
            return _rows[index];
        }
    }

    [System.Serializable]
    public class Row<TKey>
    {
        public TKey Key;
    }

    [System.Serializable]
    public class Row { }
}
