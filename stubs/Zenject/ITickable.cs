// Stand-in for Zenject's ITickable: the context calls Tick on every binding of it in its container.
namespace Zenject
{
    public interface ITickable
    {
        void Tick();
    }
}
