/*
 * Picks a view model object from a source using selector parameters.
 */
namespace Aftermath.Client.Binding.Selectors
{
    public interface IViewModelSelector
    {
        object SelectViewModel(object source, ViewModelSelectorParameters parameters);
    }
}
