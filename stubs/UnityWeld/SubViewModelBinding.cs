// Stand-in for UnityWeld's UnityWeld.Binding.SubViewModelBinding: offers a view-model property of the view model
// above it as the view model of the bindings on this object and below it.
using UnityWeld.Binding.Internal;

namespace UnityWeld.Binding
{
    public class SubViewModelBinding : AbstractMemberBinding, IViewModelProvider
    {
        /// <summary>
        /// "ViewModelType.Property" of the view model above.
        /// </summary>
        public string ViewModelPropertyName;

        public string ViewModelTypeName = string.Empty;

        private object _viewModel;
        private PropertyWatcher _watcher;

        public override void Connect()
        {
            var endPoint = MakeViewModelEndPoint(ViewModelPropertyName, null, null);
            _watcher = endPoint.Watch(() => SetViewModel(endPoint.GetValue()));
            SetViewModel(endPoint.GetValue());
        }

        public override void Disconnect()
        {
            if (_watcher != null)
            {
                _watcher.Dispose();
                _watcher = null;
            }
        }

        private void SetViewModel(object viewModel)
        {
            if (ReferenceEquals(_viewModel, viewModel))
            {
                return;
            }
            _viewModel = viewModel;
            foreach (var binding in GetComponentsInChildren<AbstractMemberBinding>())
            {
                if (binding != this)
                {
                    binding.Init();
                }
            }
        }

        object IViewModelProvider.GetViewModel()
        {
            return _viewModel;
        }

        string IViewModelProvider.GetViewModelTypeName()
        {
            return _viewModel != null ? _viewModel.GetType().FullName : ViewModelTypeName;
        }
    }
}
