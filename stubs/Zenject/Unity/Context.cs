// Stand-in for Zenject's Context: a MonoBehaviour owning a container, its installers (the
// Installers list, or else the MonoInstallers on its own game object) and its kernel.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public abstract class Context : MonoBehaviour
    {
        public List<MonoInstallerBase> Installers = new List<MonoInstallerBase>();

        private ContextKernel _kernel;

        public DiContainer Container { get; private set; }

        protected void Run(DiContainer container)
        {
            Container = container;
            _kernel = new ContextKernel(container);
            var installers = Installers.Where(i => i != null).ToList();
            // With an empty list this stub runs the installers found on its own object and
            // children; Zenject's Context runs only the installers listed on it.
            if (installers.Count == 0)
            {
                installers = GetComponentsInChildren<MonoInstallerBase>(true).ToList();
            }
            foreach (var installer in installers)
            {
                container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var root in InjectRoots())
            {
                foreach (var behaviour in root.GetComponentsInChildren<MonoBehaviour>(true))
                {
                    if (!(behaviour is Context) && !(behaviour is MonoInstallerBase))
                    {
                        container.Inject(behaviour);
                    }
                }
            }
            _kernel.Start();
        }

        /// <summary>The objects whose behaviours get injected once the installers have run.</summary>
        protected virtual IEnumerable<GameObject> InjectRoots()
        {
            return new[] {gameObject};
        }

        public void Update()
        {
            if (_kernel != null) _kernel.Tick();
        }

        public void LateUpdate()
        {
            if (_kernel != null) _kernel.LateTick();
        }

        public void FixedUpdate()
        {
            if (_kernel != null) _kernel.FixedTick();
        }

        public virtual void OnDestroy()
        {
            if (_kernel != null) _kernel.Dispose();
        }
    }
}
