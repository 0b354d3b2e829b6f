/*
 * Binding component that gives its children one view model, picked from a collection on the parent
 * view model. Connect creates the named selector, watches the collection property and reselects on
 * every change. A newly selected non-null view model is stored, and every member binding beneath
 * is re-initialised.
 */
using System;
using Aftermath.Client.Binding.Selectors;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding.Internal;

namespace UnityWeld.Binding
{
    public sealed class CollectionViewModelBinding : AbstractMemberBinding, IViewModelProvider
    {
        public string ViewModelPropertyName;
        public string ViewModelTypeName = string.Empty;
        public string ViewModelSelectorTypeName;
        public ViewModelSelectorParameters ViewModelSelectorParameters;

        private IViewModelSelector _viewModelSelector;

        private PropertyWatcher _viewModelWatcher;

        private object _viewModel;


        public override void Connect()
        {
            // An unqualified name resolves only in the executing assembly and core library; if
            // resolution fails, Connect stops and nothing is watched.
            Type selectorType = Type.GetType(ViewModelSelectorTypeName);

            if (selectorType == null)
            {
                Debug.LogErrorFormat("type '{0}' not defined", ViewModelSelectorTypeName);
                return;
            }

            var viewModelEndPoint = MakeViewModelEndPoint(ViewModelPropertyName, null, null);
            // Activator needs a public parameterless constructor on the selector type.
            _viewModelSelector = (IViewModelSelector) Activator.CreateInstance(selectorType);
           
            _viewModelWatcher = viewModelEndPoint.Watch(() => SyncFromSource(viewModelEndPoint));
           
            SyncFromSource(viewModelEndPoint);
        }

        public override void Disconnect()
        {
            if (_viewModelWatcher != null)
            {
                _viewModelWatcher.Dispose();
                _viewModelWatcher = null;
            }
        }

        private void SyncFromSource(PropertyEndPoint viewModelPropertyEndPoint)
        {
            var convertedValue = _viewModelSelector.SelectViewModel(viewModelPropertyEndPoint.GetValue(), ViewModelSelectorParameters);
            SetViewModel(convertedValue);
        }

        public void SetViewModel(object viewModel)
        {
            // Selecting the same instance again does nothing, and a null result keeps the previous
            // view model.
            if (_viewModel == viewModel)
                return;

            if (viewModel != null)
            {
                _viewModel = viewModel;

                // Covers this GameObject and its active children; inactive children are skipped by
                // default.
                var memberBindings = GetComponentsInChildren<AbstractMemberBinding>();

                foreach (var binding in memberBindings)
                    binding.Init();
            }
        }

        object IViewModelProvider.GetViewModel()
        {
            return _viewModel;
        }

        string IViewModelProvider.GetViewModelTypeName()
        {
            // Falls back to the configured ViewModelTypeName until a view model has been selected.
            return _viewModel != null ? _viewModel.GetType().FullName : this.ViewModelTypeName;
        }
    }
}
