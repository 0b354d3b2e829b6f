// Stand-in for UnityWeld's UnityWeld.Binding.Internal.PropertyEndPoint: one property of one
// object (a view model or a view component), read and written through an optional adapter.
using System;
using System.Reflection;
using UnityEngine;

namespace UnityWeld.Binding.Internal
{
    public class PropertyEndPoint
    {
        private readonly object _owner;
        private readonly string _propertyName;
        private readonly PropertyInfo _property;
        private readonly IAdapter _adapter;
        private readonly AdapterOptions _adapterOptions;

        /// <summary>
        /// A null owner (no view model assigned yet) gives an end point that reads null and
        /// ignores writes; a missing property on a real owner is a set-up error and throws.
        /// </summary>
        public PropertyEndPoint(object propertyOwner, string propertyName, IAdapter adapter,
            AdapterOptions adapterOptions, string endPointType, Component context)
        {
            _owner = propertyOwner;
            _propertyName = propertyName;
            _adapter = adapter;
            _adapterOptions = adapterOptions;

            if (_owner != null)
            {
                _property = _owner.GetType().GetProperty(propertyName, BindingFlags.Public | BindingFlags.Instance);
                if (_property == null)
                {
                    throw new InvalidOperationException(string.Format("No {0} property '{1}' on {2} (binding on '{3}')",
                        endPointType, propertyName, _owner.GetType().FullName, context != null ? context.name : "?"));
                }
            }
        }

        public object GetValue()
        {
            if (_owner == null)
            {
                return null;
            }

            var value = _property.GetValue(_owner, null);
            return _adapter != null ? _adapter.Convert(value, _adapterOptions) : value;
        }

        public void SetValue(object input)
        {
            if (_owner == null)
            {
                return;
            }

            _property.SetValue(_owner, _adapter != null ? _adapter.Convert(input, _adapterOptions) : input, null);
        }

        /// <summary>
        /// Calls changed whenever the owner reports this property (or all properties) changed.
        /// </summary>
        public PropertyWatcher Watch(Action changed)
        {
            return new PropertyWatcher(_owner, _propertyName, changed);
        }

        public override string ToString()
        {
            return (_owner != null ? _owner.GetType().Name : "null") + "." + _propertyName;
        }
    }
}
