// Stand-in for UnityWeld's UnityWeld.Binding.CollectionBinding: shows a copy of its (inactive) template child for
// each item of a view-model list, in the list's order, adding and removing copies as the list changes.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using UnityEngine;
using UnityWeld.Binding.Internal;

namespace UnityWeld.Binding
{
    public class CollectionBinding : AbstractMemberBinding
    {
        /// <summary>
        /// "ViewModelType.Property": a list, raising CollectionChanged when it is an observable one.
        /// </summary>
        public string ViewModelPropertyName;

        public Template Template;

        private IEnumerable _list;
        private readonly List<KeyValuePair<object, GameObject>> _shown = new List<KeyValuePair<object, GameObject>>();

        public override void Connect()
        {
            _list = MakeViewModelEndPoint(ViewModelPropertyName, null, null).GetValue() as IEnumerable;
            var observable = _list as INotifyCollectionChanged;
            if (observable != null)
            {
                observable.CollectionChanged += OnCollectionChanged;
            }
            OnCollectionChanged(null, null);
        }

        public override void Disconnect()
        {
            var observable = _list as INotifyCollectionChanged;
            if (observable != null)
            {
                observable.CollectionChanged -= OnCollectionChanged;
            }
            _list = null;
            foreach (var item in _shown)
            {
                Destroy(item.Value);
            }
            _shown.Clear();
        }

        /// <summary>
        /// Items that left the list lose their copy; new items get one (a copy's bindings connect as it starts).
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var items = _list != null ? _list.Cast<object>().ToList() : new List<object>();
            foreach (var gone in _shown.Where(s => !items.Contains(s.Key)).ToList())
            {
                Destroy(gone.Value);
                _shown.Remove(gone);
            }
            foreach (var item in items.Where(i => _shown.All(s => s.Key != i)).ToList())
            {
                var copy = Instantiate(Template.gameObject, transform);
                copy.GetComponent<Template>().InitChildBindings(item);
                copy.SetActive(true);
                _shown.Add(new KeyValuePair<object, GameObject>(item, copy));
            }
        }
    }
}
