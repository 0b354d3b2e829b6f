// Stand-in for Zenject's IFixedTickable: the context calls FixedTick on every binding of it in its container.
namespace Zenject
{
    public interface IFixedTickable
    {
        void FixedTick();
    }
}
