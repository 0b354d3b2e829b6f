// Stand-in for UnityWeld's UnityWeld.Binding.Internal.PropertyWatcher: listens to one property of
// an INotifyPropertyChanged object until disposed.
using System;
using System.ComponentModel;

namespace UnityWeld.Binding.Internal
{
    public class PropertyWatcher : IDisposable
    {
        private readonly INotifyPropertyChanged _source;
        private readonly string _propertyName;
        private readonly Action _changed;

        public PropertyWatcher(object source, string propertyName, Action changed)
        {
            _source = source as INotifyPropertyChanged;
            _propertyName = propertyName;
            _changed = changed;

            if (_source != null)
            {
                _source.PropertyChanged += OnPropertyChanged;
            }
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // An empty name means every property changed.
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == _propertyName)
            {
                _changed();
            }
        }

        public void Dispose()
        {
            if (_source != null)
            {
                _source.PropertyChanged -= OnPropertyChanged;
            }
        }
    }
}
