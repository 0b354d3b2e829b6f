// Stand-in for UnityWeld's UnityWeld.Binding.IAdapter: converts a value on its way between a view
// model and a view.
namespace UnityWeld.Binding
{
    public interface IAdapter
    {
        object Convert(object valueIn, AdapterOptions options);
    }
}
