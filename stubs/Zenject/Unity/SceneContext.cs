// Stand-in for Zenject's SceneContext: on Awake its container (child of the project container)
// installs the scene's installers, resolves NonLazy bindings and initializes; it ticks with the
// player loop, injects the scene's objects, and disposes when the scene unloads (the object is destroyed).
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : Context
    {
        public void Awake()
        {
            Run(new DiContainer(ProjectContext.Instance.Container));
        }

        /// <summary>Every root object of this context's scene, as the scene's objects are injected.</summary>
        protected override IEnumerable<GameObject> InjectRoots()
        {
            var scene = gameObject.scene;
            return scene.IsValid() ? scene.GetRootGameObjects() : base.InjectRoots();
        }
    }
}
