// Stand-in for UnityWeld's UnityWeld.Binding.OneWayPropertyBinding: copies a view-model property
// into a view component's property now and on every PropertyChanged of it.
using UnityWeld.Binding.Internal;

namespace UnityWeld.Binding
{
    public class OneWayPropertyBinding : AbstractMemberBinding
    {
        /// <summary>
        /// "ViewModelType.Property".
        /// </summary>
        public string ViewModelPropertyName;

        /// <summary>
        /// "ComponentType.property" of a component on this object.
        /// </summary>
        public string ViewPropertyName;

        public string ViewAdapterTypeName;
        public AdapterOptions ViewAdapterOptions;

        private PropertyWatcher _watcher;

        public override void Connect()
        {
            var viewModelEndPoint = MakeViewModelEndPoint(ViewModelPropertyName, null, null);
            var viewEndPoint = MakeViewEndPoint(ViewPropertyName, ViewAdapterTypeName, ViewAdapterOptions);

            _watcher = viewModelEndPoint.Watch(() => viewEndPoint.SetValue(viewModelEndPoint.GetValue()));
            viewEndPoint.SetValue(viewModelEndPoint.GetValue());
        }

        public override void Disconnect()
        {
            if (_watcher != null)
            {
                _watcher.Dispose();
                _watcher = null;
            }
        }
    }
}
