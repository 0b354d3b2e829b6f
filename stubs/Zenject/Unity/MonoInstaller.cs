// Stand-in for Zenject's MonoInstaller<TDerived>.
namespace Zenject
{
    public abstract class MonoInstaller<TDerived> : MonoInstallerBase where TDerived : MonoInstaller<TDerived>
    {
    }
}
