// Stand-in for Zenject's IInitializable: the context calls Initialize on every binding of it in its container.
namespace Zenject
{
    public interface IInitializable
    {
        void Initialize();
    }
}
