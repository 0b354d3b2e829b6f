// Stand-in for UnityWeld's UnityWeld.Binding.Template: the object a collection binding copies for each item of its
// list, offering that item as the view model of the bindings on the copy.
using UnityEngine;

namespace UnityWeld.Binding
{
    public class Template : MonoBehaviour, IViewModelProvider
    {
        public string ViewModelTypeName = string.Empty;

        private object _viewModel;

        public void InitChildBindings(object viewModel)
        {
            _viewModel = viewModel;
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
