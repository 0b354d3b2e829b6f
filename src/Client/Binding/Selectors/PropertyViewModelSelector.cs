/*
 * Picks one view model from a bound collection: the first item whose public property, named in the
 * parameters, equals the configured string. The property is looked up by reflection on each item's
 * runtime type. The binding calls it through the explicit IViewModelSelector member, which casts
 * both arguments.
 */
using System.Collections;
using System.Linq;
using Aftermath.IoC.View;
using UnityEngine;

namespace Aftermath.Client.Binding.Selectors
{
    [ViewModelSelector(typeof(IEnumerable), typeof(ViewModel), typeof(PropertyViewModelSelectorParameters))]
    public sealed class PropertyViewModelSelector : IViewModelSelector
    {
        private static object SelectViewModel(IEnumerable viewModels, PropertyViewModelSelectorParameters parameters)
        {
            // An empty collection or no match yields null, and a null source throws from Cast.
            return viewModels.Cast<object>().FirstOrDefault(viewModel => CheckCondition(viewModel, parameters));
        }

        private static bool CheckCondition(object viewModel, PropertyViewModelSelectorParameters parameters)
        {
            // An item lacking the property logs an error and counts as no match, so a misspelt
            // name logs once per item checked.
            var propery = viewModel.GetType().GetProperty(parameters.PropertyName);

            if (propery == null)
            {
                UnityEngine.Debug.LogErrorFormat("Property not found {0}", parameters.PropertyName);
                return false;
            }

            var viewModelPropertyValue = propery.GetValue(viewModel, null);
            var parameterPropertyValue = parameters.PropertyValue;
            // Equals is called on the property value against a string, so only string properties
            // can match. A null property value does not match.
            return viewModelPropertyValue != null && viewModelPropertyValue.Equals(parameterPropertyValue);
        }

        object IViewModelSelector.SelectViewModel(object source, ViewModelSelectorParameters parameters)
        {
            return SelectViewModel((IEnumerable) source, (PropertyViewModelSelectorParameters) parameters);
        }
    }
}
