// Stand-in for Zenject's ILateTickable: the context calls LateTick on every binding of it in its container.
namespace Zenject
{
    public interface ILateTickable
    {
        void LateTick();
    }
}
