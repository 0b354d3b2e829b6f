// Stand-in for Zenject's MonoInstallerBase: an installer living on a game object (so its configs
// are serialized fields); its context hands it the container before InstallBindings.
using UnityEngine;

namespace Zenject
{
    public abstract class MonoInstallerBase : MonoBehaviour
    {
        [Inject]
        private DiContainer _container;

        protected DiContainer Container
        {
            get { return _container; }
        }

        public virtual void InstallBindings()
        {
        }

        /// <summary>Called by the engine after every Awake, so after the context has installed.</summary>
        public virtual void Start()
        {
        }
    }
}
