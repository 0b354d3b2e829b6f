/*
 * Component parameters for PropertyViewModelSelector: the property name and the string value to
 * match.
 */
namespace Aftermath.Client.Binding.Selectors
{
    public sealed class PropertyViewModelSelectorParameters : ViewModelSelectorParameters
    {
        public string PropertyName;
        public string PropertyValue;
    }
}
