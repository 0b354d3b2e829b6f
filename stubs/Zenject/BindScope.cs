// Stand-in for Zenject's binding scopes (AsTransient/AsCached/AsSingle).
namespace Zenject
{
    internal enum BindScope
    {
        Unset,
        Transient,
        Cached,
        Single
    }
}
