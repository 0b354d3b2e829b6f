/*
 * Unity component that keeps a view model object for UnityWeld. The object arrives through
 * IViewModelBinding and is handed back through IViewModelProvider. The serialized
 * ViewModelTypeName lets bindings resolve a type name before any object is assigned.
 */
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.Binding.Unity
{
    public sealed class ViewModelBinding : MonoBehaviour, IViewModelBinding, IViewModelProvider
    {
        public string ViewModelTypeName = string.Empty;

        private object _viewModel;

        object IViewModelBinding.ViewModel { set { _viewModel = value; } }

        object IViewModelProvider.GetViewModel()
        {
            return _viewModel;
        }

        string IViewModelProvider.GetViewModelTypeName()
        {
            // Once an object is set, its runtime full type name replaces the configured name. For
            // example, an assigned ArmorStatsViewModel reports that full name even if the field
            // says otherwise.
            return _viewModel != null ? _viewModel.GetType().FullName : ViewModelTypeName;
        }
    }
}
