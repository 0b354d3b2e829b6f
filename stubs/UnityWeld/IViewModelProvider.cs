// Stand-in for UnityWeld's UnityWeld.Binding.IViewModelProvider: a component that offers a view
// model to the bindings on its object and below it, found by its type name.
namespace UnityWeld.Binding
{
    public interface IViewModelProvider
    {
        object GetViewModel();

        string GetViewModelTypeName();
    }
}
