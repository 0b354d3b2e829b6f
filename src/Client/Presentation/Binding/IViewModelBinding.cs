/*
 * Write-only slot for handing a view model, typed as object, to a binding.
 */
namespace Aftermath.Client.Presentation.Binding {
    public interface IViewModelBinding {
        object ViewModel { set; }
    }
}
