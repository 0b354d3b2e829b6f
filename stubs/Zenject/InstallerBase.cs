// Stand-in for Zenject's InstallerBase: an installer adds bindings to the container it is given.
namespace Zenject
{
    public abstract class InstallerBase
    {
        [Inject]
        private DiContainer _container;

        protected DiContainer Container
        {
            get { return _container; }
        }

        public abstract void InstallBindings();
    }
}
